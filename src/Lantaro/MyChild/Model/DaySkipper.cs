using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// A gap in the day numbers: the day after DaySkipFrom - 1 is DaySkipTo (see
	/// GameTimeService.GetNextDay).
	/// </summary>
	public class DaySkipper : AbstractRule, IDaySkipper
	{
		[JsonProperty] public int DaySkipFrom { get; private set; }
		[JsonProperty] public int DaySkipTo { get; private set; }

		/// <summary>
		/// Only a skip forwards is kept, so the days never run back.
		/// </summary>
		public bool IsValid()
		{
			return DaySkipFrom > 0 && DaySkipTo > DaySkipFrom;
		}
	}
}
