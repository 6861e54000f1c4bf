/*
 * Ends the running game session only when this object is loaded and services have finished their
 * pulse. It re-raises the post-reset hook as a UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class StopGameSession : ManagedBehaviour
    {
        public UnityEvent OnPostGameResetEvent = new UnityEvent();

        public void StopGameSessionIfRunning()
        {
            if (IsLoaded && ServiceManager.Instance.FinishedPulse)
            {
                Game.Instance.CloseGameSession();
            }
        }

        public override void PostGameReset()
        {
            base.PostGameReset();

            OnPostGameResetEvent?.Invoke();
        }
    }
}
