/*
 * Opens the URL set in the inspector through Application.OpenURL when OpenTheURL is called.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    [SerializeField] string _urlToOpen = "";

    public void OpenTheURL()
    {
        Application.OpenURL(_urlToOpen);
    }

}
