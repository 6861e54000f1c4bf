/*
 * Holds a handler that unloads the "Loading" scene through a coroutine started on the scene
 * service.
 */
using PRIBEVAN;
using UnityEngine;

public class BackToSchool : MonoBehaviour
{
    public void GoBackToSchoolMenu()
    {
    }

    private void OnSchoolIntroLoaded(string obj)
    {
        Singleton<SceneService>.Instance.StartCoroutine(SceneService.UnloadScene("Loading"));
    }
}
