using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using Xunit;

namespace Game.Tests
{
	/// <summary>J7: activities that cost time, their restrictions, and the mandatory queue.</summary>
	public class ActivityTests : Gameplay
	{
		static GameTimeService Time => GameTimeService.Instance;
		static ActivityService Activities => ActivityService.Instance;

		[Fact]
		public void AnActivityWhoseRestrictionFailsIsRefusedAndCostsNoTime()
		{
			var craft = GameRules<MyChildRules>.Get<Activity>("Craft");
			craft.Restrictions.Add("TimeIsEvening");

			Assert.False(Activities.CanRunActivity("Craft", false));
			Activities.RunActivity("Craft");
			Assert.Equal(1, Time.MinorPeriod);

			craft.Restrictions.Remove("TimeIsEvening");
			Activities.RunActivity("Craft");
			Assert.Equal(2, Time.MinorPeriod);
		}

		[Fact]
		public void TheMandatoryQueueLoadsFromTheDayConfigAndEmptiesAsItsActivitiesRun()
		{
			Host.Enter("!press EndDayButton");
			Assert.Equal(new[] { "Eat" }, Activities.CurrentMandatoryActivities.Select(m => m.fullName));

			Activities.RunActivity("Eat");
			Assert.Empty(Activities.CurrentMandatoryActivities);
			Assert.Equal(2, Time.MinorPeriod);
		}
	}
}
