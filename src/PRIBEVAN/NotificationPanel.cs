/*
 * Modal panel that registers with Game by type and by name, hides itself on start, and lets a
 * caller cancel the notification it is currently showing.
 */
using PRIBEVAN.Notifications;
using UnityEngine;

namespace PRIBEVAN
{
    public class NotificationPanel:AbstractModalPanel
    {
        public void CancelCurrent(Object requester,System.Action<CancellationToken> onCancellation=null)
        {
            // With no active notification it logs an error and returns, so the token is not
            // touched and onCancellation is never invoked.
            if (!HasActivateNotification)
            {
                Log.Error("There is no active notification on panel "+gameObject.name,gameObject);
                return;
            }

            CancellationToken.RequestCancellation(requester, onCancellation);
        }
        
        protected override void OnDisabled()
        {
            base.OnDisabled();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this, false);
            Game.RegisterByName(this, false);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // The panel starts hidden until something enables it.
            this.Disable();
        }
    }
}
