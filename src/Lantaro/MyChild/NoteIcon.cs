/*
 * A UI icon with an optional background image and a canvas group, registered with Game both by
 * type and by its serialized name so other code can look it up. On start it fills in a missing
 * canvas group from its children and deactivates itself unless _activeAtStart is set. Reset wires
 * up the image references automatically when the component is added or reset in the editor.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class NoteIcon : ManagedBehaviour, INamed
    {
        [SerializeField, UniquelyNamed(typeof(NoteIcon))] private string _name;
        [FormerlySerializedAs("_background"), SerializeField] private Image _background;
        [FormerlySerializedAs("_icon"), SerializeField] private Image _icon;
        [SerializeField] private CanvasGroup _canvasGroup;

        [SerializeField] private bool _activeAtStart;
        public string Name
        {
            get => _name;
            // Assignments are ignored, so the name comes only from the serialized _name field.
            set { }
        }

        public CanvasGroup canvasGroup => _canvasGroup;
        
        protected override void OnStart()
        {
            base.OnStart();
            if (_canvasGroup == null)
            {
                _canvasGroup = GetComponentInChildren<CanvasGroup>();
            }

            // Hidden only if it is currently active; with _activeAtStart unset, the icon starts
            // hidden until other code shows it.
            if (!_activeAtStart && gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        private void Reset()
        {
            // The search includes this object itself. With two or more images, the first becomes
            // the background and the second the icon; with exactly one, only the icon is set.
            Image[] images = GetComponentsInChildren<Image>();
            _canvasGroup = GetComponentInChildren<CanvasGroup>();
            if (images.Length == 1)
            {
                _icon = images[0];
            }
            else if (images.Length > 1)
            {
                _icon = images[1];
                _background = images[0];
            }
            else Log.Error("No images for " + GetType().Name, this);
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }
    }
}
