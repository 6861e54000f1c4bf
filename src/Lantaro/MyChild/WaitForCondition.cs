/*
 * Rule that pairs an EventCondition with related activity and scene names and forwards the rule's
 * preprocess and process stages to that condition. OnPreProcess ensures a condition exists and the
 * activity name is non-empty before preprocessing the condition, which OnProcess then processes.
 */
using PRIBEVAN.Events;
using PRIBEVAN.Storage;
using PRIBEVAN.GameTime;
using UnityEngine;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Stores global rules that determine if an event is applicable.
    /// </summary>
    /// <seealso cref="PRIBEVAN.Storage.AbstractRule" />
    /// <seealso cref="PRIBEVAN.Events.IEventCondition" />
    /// <seealso cref="PRIBEVAN.Storage.IStorage" />
    internal class WaitForCondition : AbstractRule, IWaitForCondition
    {
        public EventCondition Condition { get; private set; }

        public string RelatedActivityName { get; private set; }

        public string RelatedSceneName { get; private set; }

        protected override void OnPreProcess()
        {
            base.OnPreProcess();
            
            if (Condition == null)
            {
                Condition = new EventCondition();
            }

            // A missing or empty activity name becomes the placeholder NotSet.
            if (string.IsNullOrEmpty(RelatedActivityName))
            {
                RelatedActivityName = "NotSet";
            }

            Condition.PreProcess();
        }

        protected override void OnProcess()
        {
            base.OnProcess();

            // Guards against a null condition in case processing runs without the preprocess step.
            if (Condition != null)  {
                Condition.Process();
            }
        }
    }
}
