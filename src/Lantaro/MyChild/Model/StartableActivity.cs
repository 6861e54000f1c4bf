using Newtonsoft.Json;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Activity that runs between a start and a stop (bath, hide and seek, drawing); the activity
    /// service keeps it as the one ongoing activity and runs it when it stops.
    /// </summary>
    public class StartableActivity : Activity
    {
        /// <summary>Started by the mandatory queue as soon as it comes up, without the player.</summary>
        [JsonProperty]
        public bool AutoStart { get; protected set; }

        public virtual void Start(ActivityService.MandatoryActivity mandatory)
        {
            IsRunning = true;
        }

        public virtual void Stop()
        {
            IsRunning = false;
        }
    }
}
