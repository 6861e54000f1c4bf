/*
 * Runs the timed "Work" activity and its overtime branch. StartActivity hides the navigation
 * buttons, records the clock's position and scale, and starts RunActivity. That coroutine shows
 * the activity UI, fires "Time/Noon", tweens the clock to the screen middle at double size, plays
 * the time-lapse, fires "Time/Afternoon" and enables choicesPanel. GoHome, or WorkOvertime after
 * one more time-lapse, tweens the clock back to the recorded transform, and StopActivity then
 * restores the UI and runs _lockWork. StartActivity must run first, because the return tweens read
 * the recorded values.
 */
using System.Collections;
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using UnityEngine;


public class WorkActivityHandler : ManagedBehaviour
    {
        public Clock clock;

        [SerializeField]
        private NavigationCommand _lockWork; // This command triggers when the workday has ended
        [SerializeField]
        private GameObject _clockObject;
        [SerializeField]
        private Transform middleTargetTransform;
        [SerializeField]
        private Lantaro.MyChild.BasicPanel choicesPanel;
        [SerializeField]
        private EventCommand _hideBottomPanel;
        [SerializeField]
        private EventCommand _showBottomPanel;
        [SerializeField]
        private GameObject _leftRightNavButtons;
        [SerializeField]
        private CanvasGroup _activityCanvasGroup;

        /// <summary>
        /// Both stay Vector3.zero until StartActivity runs, so returning the clock before that
        /// would send it to the world origin at zero scale.
        /// </summary>
        private Vector3 _clockStartPosition;
        private Vector3 _clockStartScale;
        /// <summary>
        /// Reset before each tween and set by its OnComplete callback; RunActivity polls it every
        /// frame to wait until the move and the scale have both finished.
        /// </summary>
        private bool _tweenEnded = false;

        public void StartActivity() {
            /* Hide navigation buttons */
            _leftRightNavButtons.SetActive(false);

            /* Save the clock position for later */
            _clockStartPosition = _clockObject.transform.position;
            // The world position and local scale match what DOMove and DOScale write, so the
            // return tweens restore exactly these values.
            _clockStartScale = _clockObject.transform.localScale;

            StartCoroutine(RunActivity());
        }

        private IEnumerator RunActivity() {
            // StopActivity reverses these three settings.
            _activityCanvasGroup.alpha = 1;
            _activityCanvasGroup.blocksRaycasts = true;
            _activityCanvasGroup.interactable = true;

            _hideBottomPanel.Run();

            //Set clock to middle of the screen
            _clockObject.SetActive(true);
            // The corner clock container stays disabled while the moving clock is shown;
            // StopActivity re-enables it instantly.
            Game.Find<AbstractNamedPanel>("ClockContainer").Disable();

            Singleton<ActivityService>.Instance.RunActivity("Work");

            GameEventService.Fire("Time/Noon", this);

            yield return new WaitForSeconds(0.5f);

            _tweenEnded = false;
            // Both tweens last 1 second, and Join runs the scale alongside the move, so the whole
            // sequence takes 1 second and ends at middleTargetTransform with scale (2,2,2)
            // whatever the starting scale was.
            var firstSequence = _clockObject.transform.DOMove(middleTargetTransform.position, 1).SetEase(Ease.Linear);
            var secondSequence = _clockObject.transform.DOScale(Vector3.one * 2, 1).SetEase(Ease.Linear);
            var join = DOTween.Sequence().Append(firstSequence).Join(secondSequence);
            join.OnComplete(() => {
                _tweenEnded = true;
            });

            while (!_tweenEnded) {
                yield return null;
            }
            yield return new WaitForSeconds(0.5f);

            /* Play the timelapse animation */
            clock.PlayConsumeTimeUnitAnimation(0);

            // This is a fixed 2-second pause; the coroutine does not wait on the animation itself
            // before firing "Time/Afternoon".
            yield return new WaitForSeconds(2f);

            GameEventService.Fire("Time/Afternoon", this);

            yield return new WaitForSeconds(1f);

            /* Work is done for now, show the possible choices */
            choicesPanel.Enable();
        }

        /// <summary>
        /// StopActivity runs only from the sequence's OnComplete, so the UI is restored after the
        /// clock has arrived back in its corner.
        /// </summary>
        public void GoHome() {
            choicesPanel.Disable();

            //Move clock to corner
            var firstSequence = _clockObject.transform.DOMove(_clockStartPosition, 1).SetEase(Ease.Linear);
            var secondSequence = _clockObject.transform.DOScale(_clockStartScale, 1).SetEase(Ease.Linear);
            var join = DOTween.Sequence().Append(firstSequence).Join(secondSequence);
            join.OnComplete(() => {
                StopActivity();
            });
        }

        private void StopActivity() {
            Game.Find<AbstractNamedPanel>("ClockContainer").EnableInstant();
            _clockObject.SetActive(false);
            _showBottomPanel.Run();
            _activityCanvasGroup.alpha = 0;
            _activityCanvasGroup.blocksRaycasts = false;
            _activityCanvasGroup.interactable = false;

            // Runs last, after the activity canvas group has been hidden again.
            _lockWork.Run();
        }
        
        public void WorkOvertime() {
            StartCoroutine(OvertimeWork());
        }

        /// <summary>
        /// Unlike RunActivity, this path fires neither Noon nor Afternoon; it fires
        /// "Time/EveningOvertime" after the time-lapse and then uses the same return tween as
        /// GoHome.
        /// </summary>
        private IEnumerator OvertimeWork() {
            choicesPanel.Disable();

            Singleton<ActivityService>.Instance.RunActivity("OvertimeWork");
            yield return new WaitForSeconds(0.5f);

            clock.PlayConsumeTimeUnitAnimation(0);

            yield return new WaitForSeconds(2f);

            GameEventService.Fire("Time/EveningOvertime", this);

            yield return new WaitForSeconds(0.5f);

            //Move clock to corner
            var firstSequence = _clockObject.transform.DOMove(_clockStartPosition, 1).SetEase(Ease.Linear);
            var secondSequence = _clockObject.transform.DOScale(_clockStartScale, 1).SetEase(Ease.Linear);
            var join = DOTween.Sequence().Append(firstSequence).Join(secondSequence);
            join.OnComplete(() => {
                StopActivity();
            });

        }
    }
