using Newtonsoft.Json;
using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// An activity that runs over time: started (by the player, or at once when it is the next
    /// mandatory and AutoStart is set), then stopped, which runs it.
    /// </summary>
    public class StartableActivity : Activity
    {
        [JsonProperty]
        public bool AutoStart { get; protected set; }

        public virtual void Start(ActivityService.MandatoryActivity mandatory)
        {
            IsRunning = true;
            Prepare();
        }

        public virtual void Stop()
        {
            IsRunning = false;
        }
    }
}
