/*
 * Message types that deliver an event by calling the matching handler interface method. Body
 * touches pass the part and input type to OnBodyTouched, and activity runs pass the activity name
 * to OnActivityRun, which ActivityRunHandler implements.
 */
using PRIBEVAN;
using Partner;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class BodyMessage : AbstractCustomMessage<IBodyMessage, BodyPart, BodyInputType>
    {
        protected override void ExecuteInterfaceMethod(IBodyMessage handler, MessageData<BodyPart, BodyInputType> eventData)
        {
            handler.OnBodyTouched(eventData.Arg1, eventData.Arg2);
        }
    }
    
    public class ActivityMessage : AbstractCustomMessage<IActivityMessage, string>
    {
        protected override void ExecuteInterfaceMethod(IActivityMessage handler, MessageData<string> eventData)
        {
            handler.OnActivityRun(eventData.Arg1);
        }
    }
}
