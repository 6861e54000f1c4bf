/*
 * Data rule for a child state tied to a place, carrying an away state, a priority and whether the
 * body is shown; JSON fills the private setters.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    [DataModel]
    public class ChildState : AbstractRule, IPriority
    {
        [JsonProperty("Place")] [SerializeField]
        public string Place { get; private set; }

        [JsonProperty("State")] [SerializeField]
        public AwayState State { get; private set; }


        [JsonProperty("Priority")] [SerializeField]
        public int Priority { get; private set; }

        [JsonProperty("ShowBody")] [SerializeField]
        public bool ShowBody { get; private set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            // Null is normalised to empty here; either way OnPreProcess reports a state with no
            // place as an error.
            if (Place == null)
            {
                Place = string.Empty;
            }
        }

        protected override void OnPreProcess()
        {
            base.OnPreProcess();
            Log.ErrorIf("ChildState", string.IsNullOrEmpty(Place),
                "A Place name must be defined for the ChildState" + Name);
        }
    }
}
