/*
 * Stored day-skip range running from DaySkipFrom to DaySkipTo. IsValid lets each implementer
 * decide whether the range can be used.
 */
using PRIBEVAN;
using Model;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using UnityEngine;
using PRIBEVAN.Events;
using PRIBEVAN.GameTime;
using Lantaro.MyChild;

namespace Lantaro.MyChild.Model
{
    [DataModel]
    public interface IDaySkipper : IStorage
    {
        bool IsValid();

        [JsonProperty]
        int DaySkipFrom { get; }

        [JsonProperty]
        int DaySkipTo { get; }
    }
}
