using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    /////////////////
    //  Command   //
    ////////////////
    public class UnlockNavigationCommand : AbstractCommand
    {
        /// <summary>
        /// Unlocks a named navigation entry. The entry must exist, or the call throws.
        /// </summary>
        private GameObject _targetObject;
        private readonly string _navigation;

        public UnlockNavigationCommand(GameObject target, string navigation) : base(target)
        {
            _targetObject = target;
            _navigation = navigation;
        }

        protected override void RunInternal()
        {
            GameRules<MyChildRules>.Get<INavigation>(_navigation).Unlock();
        }
    }
}
