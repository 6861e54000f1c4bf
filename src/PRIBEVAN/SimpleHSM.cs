using System;
using System.Collections.Generic;

namespace PRIBEVAN
{
    /// <summary>
    /// A state machine over the states of its children (inactive ones too), one per id, starting
    /// in the state of the default id. SetState leaves the current state, then enters the new one.
    /// </summary>
    public abstract class SimpleHSM<T> : ManagedBehaviour
    {
        private List<ISimpleState<T>> _states;

        public event Action<T> OnEntered;
        public event Action<T> OnExited;

        public IEnumerable<ISimpleState<T>> States => _states ?? (_states = new List<ISimpleState<T>>(GetComponentsInChildren<ISimpleState<T>>(true)));

        public T CurrentStateID { get; private set; }

        public ISimpleState<T> Current => GetState<ISimpleState<T>>(CurrentStateID);

        public TState GetState<TState>(T stateId) where TState : class, ISimpleState<T>
        {
            foreach (var state in States)
            {
                if (EqualityComparer<T>.Default.Equals(state.StateID, stateId))
                {
                    return state as TState;
                }
            }
            return null;
        }

        public void SetState(T stateId)
        {
            ISimpleState<T> next = GetState<ISimpleState<T>>(stateId);
            if (next == null)
            {
                Log.Error("State", GetType().Name + " has no state " + stateId, this);
                return;
            }

            ISimpleState<T> last = Current;
            if (last != null)
            {
                (last as ISimpleStateTransition<T>)?.Exit(next);
                last.Exited();
                OnExited?.Invoke(last.StateID);
            }

            CurrentStateID = stateId;
            (next as ISimpleStateTransition<T>)?.Enter(last);
            next.Entered();
            OnEntered?.Invoke(stateId);
        }
    }
}
