/*
 * Makes sure a named scene is loaded additively, then lets a subclass react through
 * OnAddedSceneReady, running the load as a coroutine on the behaviour that fired the event.
 */
using System.Collections;
using UnityEngine.SceneManagement;

namespace PRIBEVAN.Events
{
    /// <summary>
    /// Loads its scene additively when not yet loaded, then calls OnAddedSceneReady.
    /// </summary>
    public abstract class AddSceneEvent : GameEvent
    {
        public string SceneName { get; set; }

        protected override bool InvokeInternal()
        {
            // Returns true once the coroutine starts, even if the load has not finished.
            InvokingBehaviour.StartCoroutine(AddScene());
            return true;
        }

        private IEnumerator AddScene()
        {
            // A scene already loaded is not loaded again, and OnAddedSceneReady then runs inside
            // StartCoroutine.
            if (!SceneService.IsSceneLoaded(SceneName))
            {
                yield return SceneService.LoadScene(SceneName, null, LoadSceneMode.Additive);
            }
            OnAddedSceneReady(SceneName);
        }

        protected virtual void OnAddedSceneReady(string scene)
        {
        }
    }
}
