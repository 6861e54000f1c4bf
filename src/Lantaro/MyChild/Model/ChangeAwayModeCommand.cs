/*
 * Command that, on each run, reads the global "ChildAwayState" property into its field and logs an
 * error; no other state is touched.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    //Command
    public class ChangeAwayModeCommand : AbstractCommand
    {
        private GameObject _targetObject;
        private AwayState _currentstate;

        public ChangeAwayModeCommand(GameObject target, AwayState currentState) : base(target)
        {
            this._targetObject = target;
            this._currentstate = currentState;
        }

        protected override void RunInternal()
        {
            // Available is the fallback when the property is unset.
            _currentstate = AbstractGameProperties<GlobalProperties>.Get("ChildAwayState", AwayState.Available);

            Debug.LogError("This command does not change the away state");
        }
    }
}
