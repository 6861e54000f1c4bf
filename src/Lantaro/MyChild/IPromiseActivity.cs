/*
 * Data model for a promise activity, storing a day count and a major-period count.
 */
using Newtonsoft.Json;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using UnityEngine;
using Model;

namespace Lantaro.MyChild
{
    [DataModel]
    public interface IPromiseActivity : IStorage, INamed, IProcess
    {
        [JsonProperty]
        int days { get; }

        [JsonProperty]
        int numOfMajorPeriods { get; }
    }
}
