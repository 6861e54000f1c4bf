/*
 * Manages the controller highlights for sleeping. Activation shows the bed button when the bed
 * restriction allows it, CheckLamp swaps the highlight from the bed to the lamp, and CheckSleep
 * hides both. The last two act only when the lamp restriction allows running.
 */
using Lantaro.MyChild;
using UnityEngine;

public class Sleep : ActivityController
{
    [SerializeField]
    private ActivityRestrictionsHandler _bedActivityRestriction;
    [SerializeField]
    private ActivityRestrictionsHandler _lampActivityRestriction;
    [SerializeField]
    private GameObject _bedButton;
    [SerializeField]
    private GameObject _lampButton;

    public override void ActivateActivity()
    {
        base.ActivateActivity();
        if (_bedActivityRestriction.CanRun())
        {
            _bedButton.SetActive(true);
        }
    }


    /// <summary>
    /// Moves the highlight to the lamp button once the lamp restriction allows it.
    /// </summary>
    public void CheckLamp()
    {
        if (_lampActivityRestriction.CanRun())
        {
            _bedButton.SetActive(false);
            _lampButton.SetActive(true);
        }


    }

    /// <summary>
    /// Hides both highlights; it is gated on the lamp restriction, not the bed restriction.
    /// </summary>
    public void CheckSleep()
    {
        if (_lampActivityRestriction.CanRun())
        {
            _bedButton.SetActive(false);
            _lampButton.SetActive(false);
        }
    }
}
