/*
 * Handler that starts every tween in TweensToFire and runs its own commands from their completion
 * callback.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class TweenCommand : AbstractHandler
    {
        public List<AbstractTween> TweensToFire;

        public override void Run()
        {
            foreach (var tween in TweensToFire)
            {
                tween.RunTween(TweenCompletedCallback);
            }
        }

        public override string Name { get; set; }

        /// <summary>
        /// Each tween gets this same callback, so the commands run on each completion call, not
        /// once for the whole group.
        /// </summary>
        private void TweenCompletedCallback()
        {
            if (!CanRun()) return;

            foreach (CommandBehaviour command in this.Commands)
            {
                InvokeCommand(command, null);
            }
        }

        public override bool HasPredefinedTarget()
        {
            return true;
        }

        /// <summary>
        /// The given object is ignored and a plain Run happens; HasPredefinedTarget returns true.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
            Run();
        }
    }
}
