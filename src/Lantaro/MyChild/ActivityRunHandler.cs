/*
 * Scene handler that registers itself through Game.Register on start and, when told an activity
 * ran, calls its inherited Run only on a match. With isLabel set, the match is the activity
 * carrying _labelName, compared case-insensitively. Otherwise the activity name must equal
 * _activityName exactly.
 */
using PRIBEVAN.Commands;
using PRIBEVAN;
using Partner;
using Lantaro.MyChild.Model;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ActivityRunHandler : AbstractHandler, IActivityMessage
    {
        /// <summary>
        /// Chooses label matching over exact activity-name matching.
        /// </summary>
        public bool isLabel;
        
        [Space]
        [Activity(AllowNull = true), SerializeField, MenuMethod("Refresh")]
        private string _activityName;
        
        [Label(AllowNull = true), SerializeField, MenuMethod("Refresh")]
        private string _labelName;
       
        protected override void OnStart()
        {
            base.OnStart();
            Game.Register<ActivityRunHandler>(this);
        }
        
        public void OnActivityRun(string activityName)
        {
            if (isLabel && !GameRules<MyChildRules>.Get<Activity>(activityName)
                .HasLabel(_labelName, StringComparison.InvariantCultureIgnoreCase)) return;
            if (!isLabel && _activityName != activityName) return;
            Run();
        }
    }
}
