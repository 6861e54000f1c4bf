using Partner;
using PRIBEVAN;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
    // Notify listeners when an activity is run.
    public interface IActivityMessage : ICustomMessage<string>
    {
        /// <summary>
        /// The activity name is the string argument declared by ICustomMessage&lt;string&gt;.
        /// </summary>
        void OnActivityRun(string activityName);
    }
}
