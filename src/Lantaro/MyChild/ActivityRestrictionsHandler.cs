/*
 * Permits running only when ActivityService allows the configured activity rule, and, with
 * DisabledDuringOngoingActivity set, only while the global property IsOnGoingActivity is false.
 */
using UnityEngine;
using PRIBEVAN;

namespace Lantaro.MyChild
{
    public class ActivityRestrictionsHandler : AbstractHandler
    {
        [SerializeField]
        [ActivityAttribute]
        private string activityRule;

        public bool DisabledDuringOngoingActivity = false;

        public override bool CanRun()
        {
            if (DisabledDuringOngoingActivity && GlobalProperties.Get<bool>("IsOnGoingActivity", false))
                return false;

            return ActivityService.Instance.CanRunActivity(activityRule, true);
        }
    }
}
