/*
 * Registers a "CancelTutorial" command that cancels whatever a notification panel is currently
 * showing. NotificationCommand adds the entry to the list built by its base handler.
 * CancelCurrentNotification finds its panel once, when it is constructed, either by searching the
 * target object and its parents or by taking a panel passed in directly. It reuses that panel
 * every time it runs.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIBEVAN;
using PRIBEVAN.Commands;
using PRIBEVAN.Notifications;
using Lantaro.MyChild;
using TMPro;
using DG.Tweening;

namespace Lantaro.MyChild.Commands
{
    public class NotificationCommand : AbstractCommandHandler
    {
        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            Dictionary<string, ICommand> commands = base.CreateCommandList();

            // UpperPanel is the panel type looked for on this handler's own object and its
            // parents; a duplicate "CancelTutorial" key would make Dictionary.Add throw.
            commands.Add("CancelTutorial", new CancelCurrentNotification<UpperPanel>(gameObject));

            return commands;
        }
    }

    public class CancelCurrentNotification<TNotificationPanel> : AbstractCommand where TNotificationPanel : NotificationPanel
    {
        TNotificationPanel _panel;

        public CancelCurrentNotification(GameObject runOnTarget) : base(runOnTarget)
        {
            // Checks the target itself first, then its ancestors; by Unity's default, components
            // on inactive objects are skipped.
            var panel = runOnTarget.GetComponentInParent<TNotificationPanel>();

            if (panel != null)
            {
                _panel = panel;
            }
            else
            {
                // The key combines the target's name with a fixed suffix, so each distinct target
                // name logs this error once, and _panel stays unset.
                Log.ErrorOnce("UI", runOnTarget.name + ".CloseNotification",
                    "Could not find an enabled parent Notification panel '" + typeof(TNotificationPanel).Name + "'. You can also specify the panel in the inspector.",
                    runOnTarget);
            }
        }

        public CancelCurrentNotification(GameObject runOnTarget, TNotificationPanel panel) : base(runOnTarget)
        {
            _panel = panel;
        }

        protected override void RunInternal()
        {
            // The completion callback is empty, so nothing else happens once the panel reports
            // that the cancel is done.
            _panel.CancelCurrent(gameObject, (token) =>
            {

            });
        }
    }
}
