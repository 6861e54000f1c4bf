/*
 * Command that asks ActivityService to run the named activity each time it runs.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class RunActivityCommand : AbstractCommand
    {
        private GameObject _targetObject;
        private readonly string _activity;

        public RunActivityCommand(GameObject target, string activity) : base(target)
        {
            _targetObject = target;
            _activity = activity;
        }

        protected override void RunInternal()
        {
            Singleton<ActivityService>.Instance.RunActivity(_activity);
        }
    }
}
