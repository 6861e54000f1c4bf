using Partner;

namespace Lantaro.MyChild
{
    /// <summary>
    /// The child, or one of its states, told when the canvas group showing it is shown or hidden.
    /// </summary>
    public interface ICharacter
    {
        void OnMessage(CanvasGroupMessage type);
    }
}
