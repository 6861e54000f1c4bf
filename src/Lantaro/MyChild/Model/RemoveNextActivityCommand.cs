/*
 * Command that drops the next mandatory activity from ActivityService when it matches this
 * activity's name or one of the activity's labels.
 */
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class RemoveNextActivityCommand : AbstractCommand
    {
        private GameObject _targetObject;
        private readonly string _activity;

        public RemoveNextActivityCommand(GameObject target, string activity) : base(target)
        {
            _targetObject = target;
            _activity = activity;
        }

        protected override void RunInternal()
        {
            var next = Singleton<ActivityService>.Instance.GetNextMandatoryActivity();
            // The activity rule is only looked up when the names differ, because ||
            // short-circuits; the labels are searched with LINQ Contains.
            if (_activity == next || GameRules<MyChildRules>.Get<Activity>(_activity).Labels.Contains(next))
            {
                Singleton<ActivityService>.Instance.RemoveNextMandatoryActivity();
            }
        }
    }
}
