using System.Collections.Generic;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Extended version of the AbstractNamedPanel that will delay enabling and disabling valid for one frame.
    /// This allows some logic to run and build inside the parent gameobject (the prefab for example)
    /// before appearing to the main player view. This means people will not be able to tap buttons etc
    /// and things like crashes will be clear.
    /// </summary>
    public class DayToDayPanel : AbstractNamedPanel
    {
        private Dictionary<ManagedBehaviour, bool> _tasksRunners;
        private bool _hasTasks;
        private bool? _delayedValue = null;

        protected override void OnAwake()
        {
            base.OnAwake();

            _tasksRunners = new Dictionary<ManagedBehaviour, bool>();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            
            Game.Register(this);
            Game.RegisterByName(this);
        }

        /// <summary>
        /// Each registered behaviour holds back enable changes until it calls YieldBehaviourTasks.
        /// </summary>
        public void WaitForBehaviourTasks(ManagedBehaviour behaviour)
        {
            _hasTasks = true;
            _tasksRunners.AddOrUpdate(behaviour, false);
        }

        public void YieldBehaviourTasks(ManagedBehaviour behaviour)
        {
            _tasksRunners.AddOrUpdate(behaviour, true);
        }

        /// <summary>
        /// Left empty so the base class does not toggle visibility outside SetEnabled.
        /// </summary>
        protected override void OnEnabled() { }

        protected override void OnDisabled() { }

        public void Update()
        {
            if (!_hasTasks)
                return;

            // Returning on the first unfinished behaviour keeps the pending state for a later
            // frame.
            foreach (var runState in _tasksRunners)
            {
                if(!runState.Value)
                    return;                   // one of the behaviours is still running
            }
            
            // if we get here, all behaviours are done running
            _hasTasks = false;

            _tasksRunners.Clear();
            
            if (_delayedValue != null)
                SetEnabled(_delayedValue.Value);
            _delayedValue = null;
        }

        /// <summary>
        /// While tasks run, only the last requested value is kept and applied when they all finish.
        /// </summary>
        public override void SetEnabled(bool value)
        {
            if (!_hasTasks)
            {
                base.SetEnabled(value);
                return;
            }
            
            _delayedValue = value;
        }

    }
}
