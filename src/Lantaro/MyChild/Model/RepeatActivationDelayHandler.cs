/*
 * Handler that gates its base Run in one of two ways. With UseTimeRepeatDelay set, runs closer
 * together than TimeDelay seconds are dropped. Otherwise presses are counted, and the base runs
 * only on the press that reaches the threshold. OnEnable resets the time gate and can clear the
 * count. Run(GameObject) records the first context it sees and only warns when a later call passes
 * another one.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using ICommand = PRIBEVAN.Commands.ICommand;

namespace Lantaro.MyChild.Model
{
    public class RepeatActivationDelayHandler : AbstractHandler
    {
        [SerializeField] private int _numTimesActivatedBeforeExecuting;
        private int _numTimesActivated = 0;
        [SerializeField] private float TimeDelay = 1f;
        [SerializeField] private bool UseTimeRepeatDelay;
        private float _lastTimePressed;
        [SerializeField] private bool _resetCounterAfterExecution;
        [SerializeField] private bool _resetCounterIfDisabled;

        /// <summary>
        /// A _lastTimePressed of 0 lets the first time-gated press after enabling through, once
        /// Time.time has passed TimeDelay.
        /// </summary>
        protected virtual void OnEnable()
        {
            if (_resetCounterIfDisabled)
            {
                _numTimesActivated = 0;
            }

            _lastTimePressed = 0;
        }

        public override void Run()
        {
            if (UseTimeRepeatDelay)
            {
                // Example with TimeDelay 1: presses at 5.0, 5.4 and 6.0 run at 5.0 and 6.0; a
                // dropped press leaves the timestamp unchanged.
                if (Time.time < _lastTimePressed + TimeDelay)
                {
                    return;
                }

                _lastTimePressed = Time.time;
                base.Run();
                return;
            }


            // With a threshold of 0 or less the count never equals it, so nothing runs in this
            // mode.
            _numTimesActivated++;
            // Past the threshold, the count either restarts at 1, the first press of the next
            // cycle, or stays blocked for good. With a threshold of 3 and reset on, presses fire
            // on the 3rd, 6th and 9th. With reset off, only the 3rd fires.
            if (_numTimesActivated > _numTimesActivatedBeforeExecuting)
            {
                if (_resetCounterAfterExecution)
                {
                    _numTimesActivated = 1;
                }
                else
                {
                    return;
                }
            }

            if (_numTimesActivated == _numTimesActivatedBeforeExecuting)
            {
                base.Run();
            }
        }

        private System.WeakReference _target;

        /// <summary>
        /// The first context is held only through a weak reference; a different later context still
        /// runs, and no context is passed on to Run.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            if (_target == null)
            {
                _target = new System.WeakReference(gameObject);
            }
            else if (_target.Target != gameObject)
            {
                Log.Warn("Trying to run RepeatActivationDelayHandler, but have different context than previosly provided. " +
                         $"_target is {_target.Target}, new context is {gameObject}");
            }

            Run();
        }
    }
}
