/*
 * Finds the game's Calendar once the game has loaded, and exposes methods that run its free-time
 * activity with either this object or a given invoker.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;

public class AttackClockToCalender : ManagedBehaviour
{
    [SerializeField]
    private Calendar _calendar;

    protected override void OnStart()
    {
        base.OnStart();

        // Covers the case where the game-loaded pulse finished before this component started, so
        // OnGameLoaded would not arrive for it.
        if (Singleton<ServiceManager>.Instance.FinishedPulse)
        {
            OnGameLoadedInternal();
        }
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        OnGameLoadedInternal();
    }

    private void OnGameLoadedInternal()
    {
        _calendar = Game.Find<Calendar>();
    }

    public void RunFreeTimeActivity()
    {
        _calendar.FreeActivity.Run(gameObject);
    }

    public void RunFreeTimeActivity(GameObject invoker)
    {
        _calendar.FreeActivity.Run(invoker);
    }
}
