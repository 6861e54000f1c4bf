/*
 * Notification data model that resolves a named rule from the MyChildRules set, typed as
 * ActivityPromptNotification.
 */
using PRIBEVAN;
using Model;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    [DataModel]
    public class ActivityPromptNotification : UpperPanelNotification
    {
        protected override UpperPanelNotification GetRule(string ruleName)
        {
            return GameRules<MyChildRules>.Get<ActivityPromptNotification>(ruleName);
        }
    }
}
