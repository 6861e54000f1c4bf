/*
 * Handler that checks a list of restriction events before running its commands. When a restriction
 * can fire, it fires and the handler runs the restricted commands instead of the normal ones.
 */
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class RestrictionsHandler : AbstractHandler
    {
        [Header("Restriced command")] [SerializeField]
        protected List<CommandBehaviour> RestrictedCommand;

        [Header("Restrictions")] [GameEvent(Matching = "Restriction/")]
        public List<string> RestrictionList;

        public IEnumerable<CommandBehaviour> RestrictedCommands
        {
            get { return RestrictedCommand; }
        }

        private void ClearEvent()
        {
        }

        /// <summary>
        /// Checks restrictions in list order and fires only the first event that can fire, with
        /// this handler as sender; an empty list passes.
        /// </summary>
        public virtual bool PassesRestrictions()
        {
            foreach (var r in RestrictionList)
            {
                if (GameEventService.CanFire(r))
                {
                    GameEventService.Fire(r, this);
                    return false;
                }
            }


            return true;
        }

        public override void Run()
        {
            if (PassesRestrictions())
            {
                base.Run();
            }
            else
            {
                RunFailed();
            }
        }


        /// <summary>
        /// Uses the same CanRun gate as normal runs and invokes each restricted command with a null
        /// argument.
        /// </summary>
        protected virtual void RunFailed()
        {
            if (!CanRun()) return;

            foreach (var command in RestrictedCommands)
            {
                InvokeCommand(command, null);
            }
        }
    }
}
