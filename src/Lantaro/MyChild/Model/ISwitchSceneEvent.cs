using PRIBEVAN;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// An event that switches the screen to a scene.
    /// </summary>
    public interface ISwitchSceneEvent : IGameEvent
    {
    }
}
