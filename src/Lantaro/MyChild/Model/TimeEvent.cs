/*
 * Moves game time to a given major and minor period. CanInvoke first checks both values against
 * the major time period rules.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using Newtonsoft.Json;
using PRIBEVAN.GameTime;

namespace Lantaro.MyChild.Model
{
	public class TimeEvent : ObserveableGameEvent<ITimeEvent>, ITimeEvent
	{
        [JsonProperty("MajorPeriod", Order = 1)]
        public TimeOfDayPeriod MajorPeriod { get; set; }
        [JsonProperty("MinorPeriod")]
        public int MinorPeriod { get; set; }

        public override bool CanInvoke()
        {
            int maxMinorPeriods = -1;

            // If several rules share the MajorPeriod, the last one's NumMinorPeriods wins.
            foreach(var majorPeriod in GameRules<MyChildRules>.Get<IMajorTimePeriod>())
            {
                if(majorPeriod.MajorPeriod == MajorPeriod)
                {
                    maxMinorPeriods = majorPeriod.NumMinorPeriods;
                }
            }

            if(maxMinorPeriods == -1)
            {
                Log.Error("Events", "TimeEvent was unable to invoke, due to no Major Time Periods of value " + MajorPeriod + " existing");
                return false;
            }

            // The upper bound is inclusive: with NumMinorPeriods 3, values 0 to 3 pass and 4
            // fails.
            if (MinorPeriod < 0 || MinorPeriod > maxMinorPeriods)
            {
                Log.Error("Events", "TimeEvent '" + MinorPeriod + "' is outside the bounds of minor periods available for period " + MajorPeriod);
                return false;
            }
            return true;
        }

		protected override bool InvokeInternal()
		{
            Singleton<GameTimeService>.Instance.UpdatePeriod(MajorPeriod, MinorPeriod, true);
            // Runs after the period change, clearing the shared labels of the previous cost
            // activity.
            Singleton<ActivityService>.Instance.SetPreviousCostActivitySharedLabelsToNull();
            return true;
		}
		
	}
}
