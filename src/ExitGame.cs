/*
 * Command that quits the application when run; the editor ignores Application.Quit.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

public class ExitGame : MonoBehaviour, IRun
{	
    public void Run()
    {
        Application.Quit();
    }
}
