/*
 * Runs a list of tweens and raises PostTweenEvents. It fires immediately when the list is null or
 * empty; otherwise it fires once per tween as each completes, so three tweens raise it three
 * times.
 */
using PRIBEVAN;
using System.Collections.Generic;
using UnityEngine.Events;

namespace Lantaro.MyChild.Model {
    public class TweenEventHandler : ManagedBehaviour {
        public List<AbstractTween> TweensToFire;
        public UnityEvent PostTweenEvents;

        public void Run() {
            if (TweensToFire.IsNullOrEmpty()) {
                PostTweenEvents.Invoke();
                return;
            }

            foreach(AbstractTween tween in TweensToFire) {
                tween.RunTween(TweenCompletedCallback);
            }
        }

        void TweenCompletedCallback() {
            PostTweenEvents.Invoke();
        }
    }
}
