/*
 * Records each newly ready added scene's name as the game time's current area, then continues with
 * base handling.
 */
using UnityEngine;

namespace PRIBEVAN.Events
{
    public class ScreenEvent : AddSceneEvent
    {
        protected override void OnAddedSceneReady(string sceneName)
        {
            Singleton<GameTimeService>.Instance.UpdateArea(sceneName);
            base.OnAddedSceneReady(sceneName);
        }
    }
}
