/*
 * Command that asks ActivityService to stop the named activity each time it runs.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class StopActivityCommand : AbstractCommand
    {
        private readonly string _activity;

        public StopActivityCommand(GameObject target, string activity) : base(target)
        {
            _activity = activity;
        }

        protected override void RunInternal()
        {
            Singleton<ActivityService>.Instance.StopActivity(_activity);
        }
    }
}
