namespace Lantaro.MyChild
{
	using PRIBEVAN;

	public class MyChildProperty
	{
		/// <summary>
		/// Missing saved values read as 0.
		/// </summary>
		public static float Fullness
		{
			get { return GlobalProperties.Get<float>("StomachFull", 0f); }
		}

		public static float Comfort
		{
			get { return GlobalProperties.Get<float>("Comfort", 0f); }
		}
		
		public static float Cleanliness
		{
			// This works, because all three properties go from 1 (full clean) .. 0 (dirty).
			get
			{
				// Example: body 1, face 0.5, clothes 0 gives 0.5.
				return
					(GlobalProperties.Get<float>("CleanlinessBody", 0f) +
					GlobalProperties.Get<float>("CleanlinessFace", 0f) +
					GlobalProperties.Get<float>("CleanlinessClothes", 0f)) / 3f;
			}
		}

		/// <summary>
		/// Always equals 1 - Cleanliness; body 1, face 1, clothes 0 gives 1/3.
		/// </summary>
		public static float Dirtiness
		{
			get
			{
				// This works, because all three properties go from 1 (full clean) .. 0 (dirty).
				// The dirtiness is then 1 - that.
				return (3 -
					(GlobalProperties.Get<float>("CleanlinessBody", 0f) +
					GlobalProperties.Get<float>("CleanlinessFace", 0f) +
					GlobalProperties.Get<float>("CleanlinessClothes", 0f))) / 3f;
			}
		}

		public static float HappySadScale
		{
			get
			{
				float Happiness = GlobalProperties.Get<float>("Happiness", 0f);
				float Sadness = GlobalProperties.Get<float>("Sadness", 0f);

				// Goes from -1..1 to 0..1
				return (1f + (Happiness - Sadness))/2f;
			}
		}
	}
}
