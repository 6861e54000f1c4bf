/*
 * Data model for a major time-of-day period, giving how many minor periods it holds, which period
 * comes next, and whether it runs automatically.
 */
using Newtonsoft.Json;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Model;
using PRIBEVAN.Events;

namespace Lantaro.MyChild
{
    [DataModel]
    public interface IMajorTimePeriod : IStorage, INamed, IProcess
    {
        [JsonProperty]
        int NumMinorPeriods { get; }

        [JsonProperty]
        TimeOfDayPeriod MajorPeriod { get; }

        [JsonProperty]
        TimeOfDayPeriod NextTimePeriod { get; }

        [JsonProperty]
        bool AutomaticRun { get; }
    }
}
