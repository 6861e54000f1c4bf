/*
 * Registers a "quit" console command on Start; in the editor it returns a message instead of
 * quitting, otherwise it quits and returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class GConsoleQuit : MonoBehaviour
{
    void Start()
    {
        GConsole.AddCommand("quit", "Quits the application.",QuitApplication);
    }

    string QuitApplication(string param)
    {
        if (Application.isEditor)
        {
            return "You can't quit in a webplayer build, just close this window!";
        }

        Application.Quit();
        return null;
    }

}
