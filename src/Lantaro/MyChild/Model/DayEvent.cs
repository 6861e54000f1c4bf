/*
 * Validates a day increment and logs the day it would lead to, computed from GameTimeService's
 * current day.
 */
using PRIBEVAN;
using PRIBEVAN.Events;

using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
	public class DayEvent : GameEvent, IDayEvent
	{
        [JsonProperty("DayValueIncrementer", Order = 1)]
        public int DayIncrementer { get; set; }

		public override bool CanInvoke()
        {
            // A zero increment is rejected because it would leave the day unchanged.
            if (DayIncrementer == 0)
            {
                Log.Error("Events", "TimeEvent '" + DayIncrementer + "' is zero and won't modify day");
                return false;
            }
            return true;
        }

		protected override bool InvokeInternal()
        {
            // Example: Day 4 with DayIncrementer 2 gives 6. Negative increments are accepted.
            int day = Singleton<GameTimeService>.Instance.Day + DayIncrementer;
            Log.Error("Day Event Fired - Changing day to: " + day, InvokingBehaviour);
            return true;
        }
	}
}
