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
		public DayServicesTests() => NewGame();

		/// <summary>
		/// A day change as the services see it: the date, then the day's first period. (The
		/// shipped days end a chapter every day or two, and a chapter's end waits on its panels.)
		/// </summary>
		void NextDay()
		{
			GameTimeService.Instance.UpdateDate(GameTimeService.Instance.Day + 1, false, false);
			GameTimeService.Instance.UpdatePeriod(TimeOfDayPeriod.Morning, 1, false);
			Host.Settle();
		}

		[Fact]
		public void ASeasonChangesOnItsStartDayAndTheShopsStockEndsOnItsEndDay()
		{
			var bread = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread");
			NextDay();
			Assert.Equal("Summer", GlobalProperties.Get<string>("Season", null));
			NextDay();
			Assert.Equal("Autumn", GlobalProperties.Get<string>("Season", null));
			Assert.Equal(bread, GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread"));

			NextDay();
			Assert.Equal(bread - 1, GameRules<MyChildRules>.Get<GameInventory>("ShopInventory").NumItem("Bread"));
		}

		[Fact]
		public void ACrisisHeldDayAfterDayLosesTheGame()
		{
			for (int day = 0; day < 15 && !GlobalProperties.Get("IsHopeLoseGame", false); day++)
			{
				GlobalProperties.Set("StomachFull", 0f);
				NextDay();
			}
			Assert.True(GlobalProperties.Get("IsHopeLoseGame", false));
			Assert.True(GlobalProperties.Get("IsCrisisStarving", false));
		}
	}
}
