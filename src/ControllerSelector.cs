/*
 * Persistent holder of the controller-or-mouse flag; the first copy becomes the static instance,
 * and every copy's Awake sets the flag to false.
 */
using UnityEngine;

public class ControllerSelector : MonoBehaviour
{
    public static ControllerSelector instance;

    public bool useController;
    private void Awake()
    {
        useController = false;
        DontDestroyOnLoad(gameObject);

        if (instance == null)
        {
            instance = this;
        }
    }
}
