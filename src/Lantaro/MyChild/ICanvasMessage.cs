using Partner;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Receives the show and hide messages of a canvas group.
    /// </summary>
    public interface ICanvasMessage : IEventSystemHandler
    {
        void OnMessage(CanvasGroupMessage type);
    }
}
