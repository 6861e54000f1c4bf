using PRIBEVAN;
using Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Extention to <see cref="UpperPanelNotification"/>. A widget used in the Wallet Modal when out of a resource.
    /// </summary>
    [DataModel]
    public class OutOfResourceNotification : UpperPanelNotification
    {
        /// <summary>
        /// Looks the rule up under this subclass's own type, so an out-of-resource notification
        /// resolves only among its own rules.
        /// </summary>
        protected override UpperPanelNotification GetRule(string ruleName)
        {
            return GameRules.Get<OutOfResourceNotification>(ruleName);
        }
    }
}
