/*
 * Keeps the first instance as a static singleton. With controller input in use, CheckOutside
 * raises one of two inspector events, depending on whether the place name is exactly "Outside".
 */
using UnityEngine;
using UnityEngine.Events;


public class GoBackFromOutside : MonoBehaviour
{
    public static GoBackFromOutside instance;

    [SerializeField]
    private UnityEvent _onOutside;
    [SerializeField]
    private UnityEvent _notOutside;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    public void CheckOutside(string place)
    {
        // With mouse input, neither event is raised.
        if (!ControllerSelector.instance.useController)
            return;

        if (place == "Outside")
        {
            _onOutside?.Invoke();
        }
        else
        {
            _notOutside?.Invoke();
        }
    }
}
