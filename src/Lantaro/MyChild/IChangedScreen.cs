using PRIBEVAN;
using UnityEngine.EventSystems;

namespace Lantaro.MyChild
{
    // Notify listeners of screen changes.
    public interface IChangedScreen : IEventSystemHandler
    {
        /// <summary>
        /// Unlike the other messages here, this extends IEventSystemHandler directly rather than
        /// ICustomMessage.
        /// </summary>
        void ChangedScreen(string screenName);
    }
}
