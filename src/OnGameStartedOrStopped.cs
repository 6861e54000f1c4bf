/*
 * Relays two lifecycle hooks from ManagedBehaviour to UnityEvents set in the inspector.
 * OnGameLoaded raises OnGameStarted, and PreGameReset raises OnGameStopped.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

public class OnGameStartedOrStopped : ManagedBehaviour
{
    [SerializeField] private UnityEvent OnGameStarted = new UnityEvent();
    [SerializeField] private UnityEvent OnGameStopped = new UnityEvent();

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        OnGameStarted?.Invoke();
    }

    public override void PreGameReset()
    {
        base.PreGameReset();

        OnGameStopped?.Invoke();
    }
}
