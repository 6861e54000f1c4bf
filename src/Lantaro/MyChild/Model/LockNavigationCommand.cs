using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /////////////////
    //  Command   //
    ////////////////
    public class LockNavigationCommand : AbstractCommand
    {
        /// <summary>
        /// Locks a named navigation entry. The entry must exist, or the call throws.
        /// </summary>
        private GameObject _targetObject;
        private readonly string _navigation;

        public LockNavigationCommand(GameObject target, string navigation) : base(target)
        {
            _targetObject = target;
            _navigation = navigation;
        }

        protected override void RunInternal()
        {
            GameRules<MyChildRules>.Get<INavigation>(_navigation).Lock();
        }
    }
}
