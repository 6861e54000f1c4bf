/*
 * Observable game event, typed on itself, that carries a scene name.
 */
using UnityEngine.EventSystems;
using PRIBEVAN;
using PRIBEVAN.Events;
using PRIBEVAN.GameTime;

namespace Lantaro.MyChild.Model
{
    public interface IChangeSceneEvent : IObserveableGameEvent<IChangeSceneEvent>
    {
        string SceneName { get; }
    }
}
