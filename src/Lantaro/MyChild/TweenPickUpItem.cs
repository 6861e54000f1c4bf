/*
 * Flies a picked-up item toward the "AnimationTargetButton" tween target. It first moves to
 * "AnimationTargetMiddle", then shrinks to zero while moving to the button, one second per step,
 * and plays a start sound. When the sequence is killed, the stored position and scale are restored
 * and the callback runs. If either target is not found, it logs a warning and calls the callback
 * at once without animating or playing sound.
 */
using Audio;
using DG.Tweening;
using PRIBEVAN;
using System;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class TweenPickUpItem : AbstractTween
    {
        [AudioEvent]
        [SerializeField]
        private string _audioEventOnStart = "SFX/GUI_Item_Move_To_Inventory";

        [SerializeField]
        public Transform bakeTarget = null;

        private Vector3 _storedBakeTargetPos;
        private Vector3 _storedBakeTargetScale;

        protected override void StoreTweenObjectValues()
        {
            _storedBakeTargetPos = bakeTarget.transform.position;
            _storedBakeTargetScale = bakeTarget.transform.localScale;
        }

        protected override void ResetTweenObjectValues()
        {
            bakeTarget.transform.position = _storedBakeTargetPos;
            bakeTarget.transform.localScale = _storedBakeTargetScale;
        }

        public override void RunTween(Action tweenFinishedCallback)
        {
            PrepareTween();

            TweenTarget targetMiddle = Game.Find<TweenTarget>("AnimationTargetMiddle");
            TweenTarget targetButton = Game.Find<TweenTarget>("AnimationTargetButton");
            if (targetMiddle == null || targetButton == null)
            {
                Log.Warn("Tween", "TweenPickUpItem was unable to find \"AnimationTargetMiddle\" or \"AnimationTargetButton\", bailing out gracefully");
                tweenFinishedCallback();
                return;
            }

            Tweener t1 = bakeTarget.DOMove(targetMiddle.transform.position, 1f);
            Tweener t2 = bakeTarget.DOScale(Vector3.zero, 1f);
            Tweener t3 = bakeTarget.DOMove(targetButton.transform.position, 1f);
            // The sound plays only after both targets were found.
            AudioManager.Controller.PlayAudioEvent(_audioEventOnStart, true);

            // t1 runs over 0–1 s; t2 is appended and t3 joined to it, so shrinking and moving to
            // the button share 1–2 s.
            _fullSequence = DOTween.Sequence()
	            .Append(t1)
                .Append(t2)
	            .Join(t3)
                .OnKill(() =>
                {
                    ResetTweenObjectValues();
                    tweenFinishedCallback();
                    _fullSequence = null;
                });
        }
    }
}
