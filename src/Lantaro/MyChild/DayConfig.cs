/*
 * Declares two JSON data models, each stored, named and processable. ICalendarDay marks a calendar
 * date by day and month with some text. IDayConfig describes one game day: its startup macros and
 * events, a start time given as a major period plus a minor index, an overtime flag, and its
 * mandatory activities.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using UnityEngine;
using Model;

namespace Lantaro.MyChild
{
    [DataModel]
    public interface ICalendarDay : IStorage, INamed, IProcess
    {
        [JsonProperty]
        int Day { get; }
        [JsonProperty]
        int Month { get; }
        [JsonProperty]
        string Text { get; }
    }
}

namespace Lantaro.MyChild.Model
{
    [DataModel]
    public interface IDayConfig : IStorage, INamed, IProcess
    {
        [JsonProperty]
        string Comment { get; }
        [JsonProperty]
        List<string> DirectStartSetupMacros { get; }
        [JsonProperty]
        List<string> StartupEvents { get; }
        [JsonProperty]
        int Day { get; }
        [JsonProperty]
        TimeOfDayPeriod StartMajor { get; }
        [JsonProperty]
        int StartMinor { get; }
        [JsonProperty]
        bool OvertimeEnabled { get; }
        /// <summary>
        /// Each period maps to an ordered list of name and integer pairs, so the same name may
        /// appear more than once.
        /// </summary>
        [JsonProperty]
        Dictionary<TimeOfDayPeriod, List<KeyValuePair<string, int>>> MandatoryActivites { get; }
    }
}
