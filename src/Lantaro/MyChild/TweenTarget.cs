/*
 * A scene marker registered with Game under its serialized unique name at start, so tweens can
 * look it up with Game.Find. Its name cannot be set from code: the setter throws.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class TweenTarget : ManagedBehaviour, INamed
    {
        [UniquelyNamed(typeof(TweenTarget))]
        [SerializeField]
        protected string _name;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                throw new System.InvalidOperationException("Cant rename this name through code");
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            Game.RegisterByName<TweenTarget>(this);
        }
    }
}
