/*
 * Resolves notification rules by name as GameAlertNotification entries in the MyChildRules set.
 */
using PRIBEVAN;
using Model;

namespace Lantaro.MyChild
{
	[DataModel]
	public class GameAlertNotification : UpperPanelNotification
	{
		protected override UpperPanelNotification GetRule(string ruleName)
		{
			return GameRules<MyChildRules>.Get<GameAlertNotification>(ruleName);
		}
	}
}
