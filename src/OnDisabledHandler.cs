/*
 * Raises an inspector-wired UnityEvent every time this component is disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class OnDisabledHandler : MonoBehaviour
{
    public UnityEvent eventOnDisable;
    private void OnDisable()
    {
        eventOnDisable.Invoke();
    }
}
