/*
 * Runs the base handler behaviour, then invokes every listener registered on EventsOnRun.
 */
using UnityEngine;
using PRIBEVAN;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class EventRunCommand : AbstractHandler
    {
        public UnityEvent EventsOnRun;

        public override void Run()
        {
            base.Run();

            EventsOnRun.Invoke();
        }
    }
}
