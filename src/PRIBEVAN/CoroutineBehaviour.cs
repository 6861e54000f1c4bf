using System;
using System.Collections;

namespace PRIBEVAN
{
    /// <summary>
    /// A step of a sequence run as a coroutine; it calls back when done and can be cancelled,
    /// paused and resumed.
    /// </summary>
    public abstract class CoroutineBehaviour : ManagedBehaviour
    {
        public abstract IEnumerator Run(Action callback);

        public abstract void Cancel();

        public abstract void Pause();

        public abstract void Resume();
    }
}
