	/*
	 * Watches the Hardened global property and adds the Hardened trait to the character's mood
	 * matrix each time the value rises. Drops only update the stored previous value.
	 */
	using PRIBEVAN;
	using Lantaro.MyChild;

	public class AddBuffWhenHardenedService : Service<AddBuffWhenHardenedService>
	{
		private int _previousHardenedValue;

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();

			// The baseline is read at load, so only later increases add the trait.
			_previousHardenedValue = AbstractGameProperties<GlobalProperties>.Get<int>("Hardened", 0);

			AbstractGameProperties<GlobalProperties>.Register("Hardened", OnHardenedUpdated);
		}

		private void OnHardenedUpdated(PRIBEVAN.GameProperty property)
		{
			int newValue = property.Get<int>();
			if (newValue == _previousHardenedValue)
			{
				return;
			}
			// With a previous value of 2, a new value of 3 adds the trait and stores 3; a later 1
			// adds nothing and stores 1.
			if (newValue > _previousHardenedValue)
			{
				Game.Find<Character>().MoodMatrix.AddTrait("Hardened");
			}

			_previousHardenedValue = newValue;
		}

		private void OnHardenedUpdated()
		{

		}
	}
