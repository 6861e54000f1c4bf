/*
 * Observable hide-and-seek event whose Starting flag is serialized to JSON under the key
 * StartingActivity.
 */
using PRIBEVAN;
using UnityEngine.EventSystems;
using PRIBEVAN.Events;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public interface IHideAndSeekEvent : IObserveableGameEvent<IHideAndSeekEvent>
    {
        [JsonProperty("StartingActivity")]
        bool Starting { get; }
    }
}
