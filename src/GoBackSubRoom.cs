/*
 * Passes the object's enable and disable on to inspector events. GoBack disables the current
 * activity and then clicks the stored go-back button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class GoBackSubRoom : MonoBehaviour
{
    [SerializeField]
    private UnityEvent _onEnabled;
    [SerializeField]
    private UnityEvent _onDisabled;

    [SerializeField]
    private Button _goBackButton;

    private void OnEnable()
    {
        _onEnabled?.Invoke();
    }

    private void OnDisable()
    {
        _onDisabled?.Invoke();
    }

    public void GoBack()
    {
        // Needs ActivityManager to hold a current activity, because it is dereferenced before the
        // button is clicked.
        ActivityManager.instance.currentActivity.DisableActivity();
        _goBackButton.onClick.Invoke();

    }
}
