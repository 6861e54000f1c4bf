using PRIBEVAN;
using Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Extention to <see cref="UpperPanelNotification"/>. A widget used in the Memory Modal when finished.
    /// </summary>
    [DataModel]
    public class MemoryNotification : UpperPanelNotification
    {
        /// <summary>
        /// Looks the rule up under this subclass's own type, so a memory notification never
        /// resolves to another notification type's rule.
        /// </summary>
        protected override UpperPanelNotification GetRule(string ruleName)
        {
            return GameRules.Get<MemoryNotification>(ruleName);
        }
    }
}
