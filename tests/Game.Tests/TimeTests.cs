using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using Partner;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using Xunit;

namespace Game.Tests
{
	/// <summary>J5: the day's time, from the day config's start to the next day's autosave.</summary>
	public class TimeTests : Gameplay
	{
		public TimeTests() => NewGame();

		[Fact]
		public void ADayStartsFromItsConfigSpendsItsUnitsAndEndsIntoTheNextDayWithAnAutosave()
		{
			var time = GameTimeService.Instance;
			Assert.Equal((1, TimeOfDayPeriod.Morning, 1), (time.Day, time.PeriodOfDay, time.MinorPeriod));
			Assert.Equal(2, GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").NumItem("Porridge"));
			Assert.False(SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE));

			ActivityService.Instance.RunActivity("Craft");
			Assert.Equal(2, time.MinorPeriod);

			Host.Enter("!press EndDayButton");
			Assert.Equal((2, TimeOfDayPeriod.Morning, 1), (time.Day, time.PeriodOfDay, time.MinorPeriod));
			Assert.Equal("Eat", ActivityService.Instance.GetNextMandatoryActivity());
			Assert.True(SaveManifest.HasSave("AutoSave", SaveEntryType.AUTOSAVE));
		}
	}
}
