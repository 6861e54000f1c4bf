/*
 * QuitGame asks Unity to close the running application.
 */
using UnityEngine;

public class QuitApplication : MonoBehaviour
{
    public void QuitGame()
    {
        Application.Quit();
    }
}
