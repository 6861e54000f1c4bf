using PRIBEVAN;
using PRIBEVAN.Commands;
using Partner;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{

    /// <summary>
    /// Continues an autosave: hides this menu if Main is already loaded, otherwise starts the scene
    /// load.
    /// </summary>
    public class ContinueGame : MonoBehaviour, PRIBEVAN.Commands.IRun
    {
        public void Run()
        {
            // check if main is loaded, if so hide the current menu, otherwise load the scene
            if (SceneService.IsSceneLoaded("Main"))
            {
                gameObject.GetComponentInParent<CanvasGroup>().alpha = 0;
            }
            else
            {
                Object.FindObjectOfType<SceneLoader>().StartLoad(true);
            }
        }
    }
}
