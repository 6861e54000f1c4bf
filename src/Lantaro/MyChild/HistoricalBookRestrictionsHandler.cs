/*
 * Runs its normal commands only when some HistoricalBook page rule that is not a HistoricalChapter
 * is unlocked; otherwise, if CanRun allows, it invokes each FalseCommand in list order.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class HistoricalBookRestrictionsHandler : AbstractHandler
    {
        [SerializeField] protected List<CommandBehaviour> FalseCommand = default;

        public IEnumerable<CommandBehaviour> FalseCommands => FalseCommand;

        public override void Run()
        {
            if (RestrictionPasses())
            {
                base.Run();
            }
            else
            {
                RunFailed();
            }
        }

        protected virtual bool RestrictionPasses()
        {
            // Chapters are filtered out, so unlocked chapters alone do not pass; with no matching
            // rules, Any returns false.
            return GameRules.GetAs<PageRule, HistoricalBook>(true).Where(t => t is HistoricalChapter == false).Any(t => t.IsUnlocked);
        }

        protected virtual void RunFailed()
        {
            if (!CanRun()) { return; }
            foreach (CommandBehaviour command in FalseCommands)
            {
                InvokeCommand(command);
            }
        }
    }
}
