/*
 * Adds three commands, "UI/Enable", "UI/Disable" and "UI/Toggle", to the handler's list, each
 * running a closure on one panel chosen when the list is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PRIBEVAN.Commands
{
    /// <summary>
    /// Commands that show, hide or toggle a panel: the one set here, else the one on this object.
    /// </summary>
    public class UICommand : AbstractCommandHandler
    {
        [Header("Command Params")]
        [SerializeField]
        private AbstractPanel _panel;

        private class PanelCommand : AbstractCommand
        {
            private readonly Action _action;

            public PanelCommand(GameObject runOnTarget, Action action) : base(runOnTarget)
            {
                _action = action;
            }

            protected override void RunInternal()
            {
                _action();
            }
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> commands = base.CreateCommandList();
            // The panel is resolved once, here, and all three closures capture it, so a panel set
            // or added later is not seen by them.
            AbstractPanel panel = _panel != null ? _panel : GetComponent<AbstractPanel>();
            // Add throws if the base list already holds one of these names.
            commands.Add("UI/Enable", new PanelCommand(gameObject, () => panel.Enable()));
            commands.Add("UI/Disable", new PanelCommand(gameObject, () => panel.Disable()));
            commands.Add("UI/Toggle", new PanelCommand(gameObject, () => panel.ToggleEnabled()));
            return commands;
        }
    }
}
