/*
 * Button base whose CanRun allows running when no restrictions handler is assigned, or when the
 * assigned handler reports that its restrictions pass.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class RestrictedAbstractButton : PRIBEVAN.AbstractButton
    {
        #region Members

        [SerializeField]
        private RestrictionsHandler _restrictions;

        #endregion

        #region Public Methods

        public virtual bool CanRun()
        {
            return _restrictions == null || _restrictions.PassesRestrictions();
        }

        #endregion
    }
}
