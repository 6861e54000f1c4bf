using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using Xunit;

namespace Game.Tests
{
	/// <summary>J6: the services that act on a day change.</summary>
	public class DayServicesTests : Gameplay
	{
		void EndDay() => Host.Enter("!press EndDayButton");

		[Fact]
		public void ASeasonChangesOnItsStartDayAndTheShopsStockEndsOnItsEndDay()
		{
			var bread = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread");
			GlobalProperties.Set("Day", 2);
			EndDay();
			Assert.Equal(3, GameTimeService.Instance.Day);
			Assert.Equal("Autumn", GlobalProperties.Get<string>("Season", null));
			Assert.Equal(bread, GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread"));

			EndDay();
			Assert.Equal(bread - 1, GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread"));
		}

		[Fact]
		public void ACrisisHeldDayAfterDayLosesTheGame()
		{
			var time = GameTimeService.Instance;
			for (int day = 0; day < 15 && !GlobalProperties.Get("IsHopeLoseGame", false); day++)
			{
				GlobalProperties.Set("StomachFull", 0f);
				// The shipped days end before hope can run out, so the later days come without a config.
				time.UpdateDate(time.Day + 1, false, false);
				time.UpdatePeriod(TimeOfDayPeriod.Morning, 1, false);
				Host.Settle();
			}
			Assert.True(GlobalProperties.Get("IsHopeLoseGame", false));
			Assert.True(GlobalProperties.Get("IsCrisisStarving", false));
		}
	}
}
