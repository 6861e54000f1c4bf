/*
 * Start menu that hides itself when GameManager says not to start in the menu. The context menu
 * can fill its dropdown with the day configs sorted by day. Picking an option stores that config's
 * day, and ContinuePress jumps game time to it, runs the day's direct-start setup macros and
 * closes the menu. StartPress only closes the menu. RunBroadcast loads the day config, pulses all
 * global property listeners and then marks the service manager's pulse as finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PRIBEVAN;
using PRIBEVAN.Dialogues;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using DG.Tweening;

public class TestStart : ManagedBehaviour {

    [SerializeField]
    private Dropdown _dropdown;
    /// <summary>
    /// Day that ContinuePress jumps to; it stays 1 until a valid dropdown choice replaces it.
    /// </summary>
    private int _dayToStart = 1;

    public CanvasGroup CanvasGroup;

    public Button StartButton;
    public Button ContinueButton;

    protected override void OnStart()
    {
        if (!GameManager.Instance.StartInMenu)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    private void DisplayMenu()
    {
    }

    public void RunBroadcast()
    {
        Otherstuff();
    }

    public void Otherstuff()
    {
        // The day config is loaded before listeners are pulsed, and the finished flag is set only
        // after the pulse returns.
        Singleton<GameTimeService>.Instance.LoadDayConfig(true);
        GlobalProperties.PulseAllListeners();
        Singleton<ServiceManager>.Instance.FinishedPulse = true;
    }

    public void StartPress()
    {
        gameObject.SetActive(false);
        
    }

    public void ContinuePress()
    {
        Singleton<GameTimeService>.Instance.UpdateDate(_dayToStart, true, true);

        // The current config or its macro list may be null; then no macros run, but the menu still
        // closes.
        if (Singleton<GameTimeService>.Instance.CurrentDayConfig != null && Singleton<GameTimeService>.Instance.CurrentDayConfig.DirectStartSetupMacros != null)
        {
            foreach (var item in Singleton<GameTimeService>.Instance.CurrentDayConfig.DirectStartSetupMacros)
            {
                Singleton<ActivityService>.Instance.FoundAndRunMacro(item);
            }
        }
        gameObject.SetActive(false);
    }

    public void OnDropdownUpdates(int newIndex)
    {
        if (_dropdown == null)
        {
            return;
        }

        List<Dropdown.OptionData> options = _dropdown.options;

        // Index out of range
        if (newIndex < 0 || newIndex >= options.Count)
        {
            return;
        }

        string optionValue = options[newIndex].text;

        // Option text must name a day config; unknown text leaves _dayToStart unchanged.
        if (!GameRules.Contains<IDayConfig>(optionValue))
        {
            return;
        }

        IDayConfig selectedDayConfig = GameRules.Get<IDayConfig>(optionValue);
        _dayToStart = selectedDayConfig.Day;
    }

    [ContextMenu("Fill dropdown with dayconfigs")]
    public void SetOptionsToDayconfigs()
    {
        if (_dropdown == null)
        {
            return;
        }

        List<IDayConfig> dayConfigs = GameRules.Get<IDayConfig>();
        // Ascending by Day, so configs for days 3, 1, 2 are listed as 1, 2, 3.
        dayConfigs.Sort((IDayConfig x, IDayConfig y) => { return x.Day.CompareTo(y.Day); });

        _dropdown.ClearOptions();

        // The option texts are the configs' names, which OnDropdownUpdates later passes back to
        // GameRules to find the config.
        string[] dayConfigOptions = NamedUtils.GetNames(dayConfigs);
        _dropdown.AddOptions(dayConfigOptions.ToList());
    }
}
