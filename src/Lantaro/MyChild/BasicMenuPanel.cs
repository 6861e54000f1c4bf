/*
 * A named panel that can start hidden: after the base start, it disables itself instantly when
 * _startDisabledMenu is set.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class BasicMenuPanel : AbstractNamedPanel
    {
        [SerializeField]
        private bool _startDisabledMenu;

        protected override void OnStart()
        {
            base.OnStart();

            if (_startDisabledMenu)
            {
                this.DisableInstantInternal(false);
            }
        }
    }
}
