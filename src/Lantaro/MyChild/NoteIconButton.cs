/*
 * A button that either runs an exit command or cancels a note notification, depending on whether a
 * non-default note icon has been assigned. SetIconButtonResponse stores the current icon.
 * ButtonClick then checks HasNoteIcon: with no icon it runs the optional _exitCommand, otherwise
 * it finds the registered NotePanel and asks it to cancel, passing this button. GetAllNoteIcons is
 * an editor context-menu helper that fills the list with child icons other than the default.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class NoteIconButton : ManagedBehaviour
    {
        [SerializeField]
        private UICommand _exitCommand;
        [SerializeField]
        private NoteIcon _defaultIcon;
        [SerializeField]
        private NoteIcon _noteIcon;
        [SerializeField]
        private List<NoteIcon> _allOtherNoteIcons;
        public IEnumerable<NoteIcon> NoteIcons => _allOtherNoteIcons;

        public NoteIcon DefaultNotIcon => _defaultIcon;
        public NoteIcon CurrentNoteIcon => _noteIcon;
        /// <summary>
        /// Both null and the default icon count as having no note icon.
        /// </summary>
        public bool HasNoteIcon => _noteIcon != null && _noteIcon != _defaultIcon;

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        [ContextMenu("GetAllNoteIcons")]
        private void GetAllNoteIcons()
        {
            // Passing true includes inactive children, which matters because NoteIcon deactivates
            // itself on start.
            var listOfIcons = GetComponentsInChildren<NoteIcon>(true).ToList();
            listOfIcons.Remove(DefaultNotIcon);
            
            Log.Error("Icons: " + listOfIcons.Count);
            
            _allOtherNoteIcons = listOfIcons;
            
            Log.Error("Icons: " + _allOtherNoteIcons.Count);
        }
        
        public void ButtonClick()
        {
            if (!HasNoteIcon)
            {
                if (_exitCommand != null)
                {
                    _exitCommand.Run();
                }
                return;
            }

            var notePanel = Game.Find<NotePanel>();

            if (notePanel == null)
            {
                Log.Warn("Unable to find note panel to cancel notification!");
                return;
            }

            // Passes an empty callback; a TryCancel result of false only produces a warning.
            if (!notePanel.TryCancel(this, token => {}))
            {
                Log.Warn("Unable to cancel notification!");
            }
        }

        public void SetIconButtonResponse(NoteIcon icon)
        {
            _noteIcon = icon;
        }
    }
}
