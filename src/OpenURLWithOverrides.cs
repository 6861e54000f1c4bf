/*
 * Opens the URL set in the inspector through Application.OpenURL when OpenTheURL is called.
 */
using PRIBEVAN;
using UnityEngine;

public class OpenURLWithOverrides : MonoBehaviour
{
    [SerializeField] string _urlToOpen = "";

    public void OpenTheURL()
    {
        Application.OpenURL(_urlToOpen);
    }
}
