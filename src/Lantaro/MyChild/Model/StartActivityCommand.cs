/*
 * Command that asks ActivityService to start the named activity, passing null as its second
 * argument.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class StartActivityCommand : AbstractCommand
    {
        private readonly string _activity;

        public StartActivityCommand(GameObject target, string activity) : base(target)
        {
            _activity = activity;
        }

        protected override void RunInternal()
        {
            Singleton<ActivityService>.Instance.StartActivity(_activity, null);
        }
    }
}
