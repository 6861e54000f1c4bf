using PRIBEVAN.Storage;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A panel found by its name: the one set here, else its object's name.
    /// </summary>
    public abstract class AbstractNamedPanel : AbstractPanel, INamed
    {
        [SerializeField]
        protected string _name;

        public string Name
        {
            get => string.IsNullOrEmpty(_name) ? gameObject.name : _name;
            set => _name = value;
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.RegisterByName(this);
        }
    }
}
