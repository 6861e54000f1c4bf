/*
 * Command that asks the Unity player to quit when run; inside the editor Application.Quit has no
 * effect.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class ApplicationQuitCommand : AbstractCommand
    {
        private GameObject _targetObject;
        public ApplicationQuitCommand(GameObject target) : base(target)
        {
            this._targetObject = target;
        }
        
        protected override void RunInternal()
        {
            Application.Quit();
        }
    }
}
