/*
 * Command that moves its target object back to the world position captured at construction.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    //Command
    public class ResetGameObjectPositionCommand : AbstractCommand
    {

        private GameObject _targetObject;
        private Vector3 _targetPosition;

        public ResetGameObjectPositionCommand(GameObject target, Vector3 position) : base(target)
        {
            this._targetObject = target;
            this._targetPosition = position;
        }

        protected override void RunInternal()
        {
            // Sets the world position, not localPosition, so a parent's transform does not shift
            // the result.
            _targetObject.transform.position = _targetPosition;
        }
    }
}
