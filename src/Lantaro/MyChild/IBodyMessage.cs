using Partner;
using PRIBEVAN;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
    // Allow entities to send messages when they are touched on a specific body part.
    public interface IBodyMessage : ICustomMessage<BodyPart, BodyInputType>
    {
        /// <summary>
        /// The parameter order matches ICustomMessage&lt;BodyPart, BodyInputType&gt;, body part
        /// first and input type second.
        /// </summary>
        void OnBodyTouched(BodyPart bodyLocation, BodyInputType inputEventType);
    }
}
