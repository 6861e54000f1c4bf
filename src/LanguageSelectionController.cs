/*
 * Vertical language list navigated with the Rewired player. Options are added through AddLanguage;
 * activation selects the entry whose name matches the localisation service's current language,
 * up/down move the selection within the list bounds and scroll the view, and Enter clicks the
 * confirm button and deactivates.
 */
using System.Collections.Generic;
using UnityEngine;
using Lantaro.MyChild;
using UnityEngine.UI;

public class LanguageSelectionController : MenuController
{
  
    public static LanguageSelectionController instance;
    private List<LanguageOption> _languageList = new List<LanguageOption>();

    [SerializeField] private ScrollRect _scrollRect;
    [SerializeField] private Button _confirmButton;

    /// <summary>
    /// Previously selected option, kept so its border can be refreshed when the selection moves
    /// away.
    /// </summary>
    private LanguageOption _lastLanguageOption;
    private LanguageOption _currentLanguage;
    private int _languageIndex;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Calls OnAwake itself so the Rewired player is still fetched alongside the singleton
        // setup.
        OnAwake();
    }

    private void Update()
    {
        if (!_active)
        { return; }

        if (GConsoleSimpleToggle.IsAnyConsoleActive())
        {
            return;
        }

        if (_player.GetButtonDown("DownButton") && _languageIndex < _languageList.Count - 1)
        {
            MoveSelectedLanguage(1);
        }
        if (_player.GetButtonDown("UpButton") && _languageIndex > 0)
        {
            MoveSelectedLanguage(-1);
        }

        if (_player.GetButtonDown("Enter"))
        {
            _confirmButton.onClick.Invoke();
            DeactivateController();
        }
    }

    public void AddLanguage(LanguageOption languageOption)
    {
        _languageList.Add(languageOption);
        // The first option added becomes both current and last, so the first move has a previous
        // option to refresh.
        if (_currentLanguage == null)
        {
            _currentLanguage = languageOption;
            _lastLanguageOption = languageOption;
        }
    }

    private void MoveSelectedLanguage(int amount)
    {
        _languageIndex += amount;
        _currentLanguage = _languageList[_languageIndex];

        _currentLanguage.SelectLanguage();
        _currentLanguage.UpdateBorder();

        _lastLanguageOption.UpdateBorder();

        _lastLanguageOption = _currentLanguage;

        CheckScrollBar();
    }

    private void CheckScrollBar()
    {
        // Scroll positions are tied to fixed indices: index 5 scrolls to the top (1), 6 or 9 to
        // 0.4, and 12 to the bottom (0); any other index leaves the view where it is.
        switch (_languageIndex)
        {
            case 5:
                _scrollRect.verticalNormalizedPosition = 1;
                break;
            case 6:
            case 9:
                _scrollRect.verticalNormalizedPosition = 0.4f;
                break;

            case 12:
                _scrollRect.verticalNormalizedPosition = 0;
                break;
        }
    }

    public override void ActivateController()
    {
        base.ActivateController();
        // The last matching entry wins; with no match _languageIndex keeps its previous value.
        for (int i = 0; i < _languageList.Count; i++)
        {
            if (_languageList[i].LanguageName == Singleton<PRIBEVAN.LocalisationService>.Instance.Language)
            {
                _languageIndex = i;
            }
        }
        // Moving by zero applies the found index: it selects that option, refreshes borders and
        // checks the scroll position.
        MoveSelectedLanguage(0);
    }

    public override void DeactivateController()
    {
        base.DeactivateController();
    }
}
