/*
 * Drives a lighting Animator from the game's time of day and keeps its animation state across
 * disable and enable. Once the game is loaded it listens for time changes and writes the mapped
 * lighting value into the DayLighting integer parameter. Update records the current layer-0 state
 * every frame, OnDisable saves that state with the current Place, and OnEnable uses both to choose
 * which state to play. The saved hash and place are static, so all instances share them and the
 * last write wins.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using UnityEngine;

public class DaytimeListener : ManagedBehaviour
{
    /// <summary>
    /// State hash saved by the last OnDisable; OnEnable plays it when leaving a sub-place or
    /// entering BedroomBed.
    /// </summary>
    public static int _disableAnimHash = -1;

    /// <summary>
    /// Layer-0 state hash written by Update every frame; stays -1 until the first Update runs.
    /// </summary>
    public static int _latestAnimHash = -1;

    private const string DayLightingAnimatorParam = "DayLighting";

    [SerializeField]
    private Animator _animator = default;

    private bool _applicationIsQuitting = false;

    /// <summary>
    /// Place value saved by the last OnDisable or OnEnable, compared with the new place on the next
    /// enable.
    /// </summary>
    public static string _place;

    private bool _reEnableState = false;

    private List<string> _subPlaces = new List<string>()
    {
        "KitchenTable",
        "KitchenCounter",
        "BedroomCloset",
        "BathroomTub",
        "BathroomSink",
    };

    protected override void OnGameLoaded()
    {
        Singleton<GameTimeService>.Instance.OnGameTimeChanged.AddListener(OnDayTimeChanged);
        PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Register("Place", ChangedPlace);

        base.OnGameLoaded();
    }

    private void ChangedPlace(GameProperty arg0)
    {
    }

    private void OnEnable()
    {
        // Nothing is restored until OnDayTimeChanged has run at least once.
        if (!_reEnableState)
        {
            return;
        }

        DaytimeLighting dayLighting = PeriodOfDayToLighting(Singleton<GameTimeService>.Instance.PeriodOfDay);
        string whatPlace = PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get<string>("Place");
        // Example: a saved place of KitchenTable, which is in the sub-place list, and a new Place
        // of Kitchen, which is not, takes this branch. A null saved place never counts as a
        // sub-place.
        if ((!IsSubPlace(whatPlace) && IsSubPlace(_place)) || whatPlace == "BedroomBed")
        {
            _animator.Play(_disableAnimHash);
        }
        else
        {
            // Otherwise resume the last recorded state at normalized time 1, its end.
            _animator.Play(_latestAnimHash, 0, 1f);
        }
        _place = whatPlace;

        _animator.SetInteger(DayLightingAnimatorParam, (int)dayLighting);
    }

    private void OnApplicationQuit()
    {
        _applicationIsQuitting = true;
    }

    private void OnDisable()
    {
        // Teardown during quit or before services load must not overwrite the saved state and
        // place.
        if (_applicationIsQuitting)
        {
            return;
        }

        if (!ServiceManager.Instance.IsLoaded)
        {
            return;
        }
        _disableAnimHash = _latestAnimHash;
        _place = PRIBEVAN.AbstractGameProperties<PRIBEVAN.GlobalProperties>.Get<string>("Place");
    }

    private void Update()
    {
        _latestAnimHash = _animator.GetCurrentAnimatorStateInfo(0).fullPathHash;
    }

    private bool IsSubPlace(string place)
    {
        foreach (string item in _subPlaces)
        {
            if (place == item)
            {
                return true;
            }
        }

        return false;
    }

    private void OnDayTimeChanged()
    {
        DaytimeLighting dayLighting = PeriodOfDayToLighting(Singleton<GameTimeService>.Instance.PeriodOfDay);
        _animator.SetInteger(DayLightingAnimatorParam, (int)dayLighting);
        _reEnableState = true;
    }

    /// <summary>
    /// Afternoon maps to Evening lighting and every later period to Night. An unknown period is
    /// logged and falls back to Morning.
    /// </summary>
    private DaytimeLighting PeriodOfDayToLighting(PRIBEVAN.GameTime.TimeOfDayPeriod period)
    {
        switch (period)
        {
            case PRIBEVAN.GameTime.TimeOfDayPeriod.Morning:
                return DaytimeLighting.Morning;
            case PRIBEVAN.GameTime.TimeOfDayPeriod.Noon:
                return DaytimeLighting.Noon;
            case PRIBEVAN.GameTime.TimeOfDayPeriod.Afternoon:
                return DaytimeLighting.Evening;
            case PRIBEVAN.GameTime.TimeOfDayPeriod.Evening:
                return DaytimeLighting.Night;
            case PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime:
                return DaytimeLighting.Night;
            case PRIBEVAN.GameTime.TimeOfDayPeriod.Night:
                return DaytimeLighting.Night;
            default:
                Log.Error("TimeOfDay", "No daytime lighting implemented for period: " + period, gameObject);
                return DaytimeLighting.Morning;
        }
    }

    protected override void OnReset()
    {
        // Fill an unassigned animator from this GameObject.
        if(_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
    }
}
