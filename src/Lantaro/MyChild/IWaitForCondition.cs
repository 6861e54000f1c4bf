/*
 * Data model pairing an event condition with the names of a related activity and a related scene;
 * its DataModel attribute also lists the Activity type.
 */
using Model;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using PRIBEVAN.Events;
using Partner;
using Lantaro.MyChild.Model;
using PRIBEVAN.GameTime;

namespace Lantaro.MyChild
{
    [DataModel(0, default(DataModelMode), "", new[] { typeof(Activity) })]
    public interface IWaitForCondition : IStorage, INamed, IProcess
    {
        [JsonProperty]
        EventCondition Condition { get; }

        [JsonProperty]
        string RelatedActivityName { get; }

        [JsonProperty]
        string RelatedSceneName { get; }
    }
}
