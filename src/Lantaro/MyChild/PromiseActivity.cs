/*
 * Rule that gives an activity a deadline and, once the deadline passes, asks ActivityService to
 * remove the broken promise for that activity. Init must be called after days and
 * numOfMajorPeriods are set, because it creates the GameDuration, wires its callback and computes
 * the end point. The activity is looked up by this rule's own Name.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Profiling;

namespace Lantaro.MyChild {
    public class PromiseActivity : AbstractRule, IPromiseActivity {

        [JsonIgnore]
        private bool _markForDelete;
        [JsonIgnore]
        public const string PromisePropertyPrefix = "Promise";
        [JsonIgnore]
        public const string PromiseSuffix = "Kept";

        [JsonIgnore]
        public GameDuration duration;

        public int days { get; set; }
        public int numOfMajorPeriods { get; set; }

        [JsonIgnore]
        public Activity PromisedActivity { get { return GameRules<MyChildRules>.Get<Activity>(Name); } }

        public void Init() {
            duration = new GameDuration(days, numOfMajorPeriods) {
                expiredCallback = ExpiredCallback
            };
            _markForDelete = false;
            //we need to calculate it once to save the day period or time of day period to know when the object should expired
            duration.CalculatePromiseEndPeriods();
        }
        protected override void OnPostProcess() {
        }

        private void ExpiredCallback() {
            // GameDuration keeps calling back on every time change after expiry, so this flag
            // limits the removal to the first call.
            if (_markForDelete) {
                return;
            }

            _markForDelete = true;

            ActivityService.Instance.RemoveBrokenPromise(PromisedActivity.Name);
        }

        public static PromiseActivity Create(string name, int days, int numOfMajorPeriods) {
            return new PromiseActivity {
                Name = name,
                days = days,
                numOfMajorPeriods = numOfMajorPeriods
            };
        }
    }
}
