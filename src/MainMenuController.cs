/*
 * Vertical main menu for controller input. Activation prunes null or hidden entries from the
 * serialized list, resets to the top entry and lights it; while active, Update ignores its first
 * frame, then moves the glow with up/down and on Enter clicks the highlighted button and
 * deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuController : MenuController
{
    [SerializeField] private List<MainMenuButtonController> _mainMenuButtons = new List<MainMenuButtonController>();
    private int _menuIndex;
    private bool _firstTime = true;

    public override void ActivateController()
    {
        base.ActivateController();
        for (int i = 0; i < _mainMenuButtons.Count; i++)
        {
            // Entries whose own object or parent object is inactive are removed from the list
            // itself, so they stay out for later activations too; i is stepped back so the entry
            // shifted into slot i is checked.
            if (_mainMenuButtons[i] == null || !_mainMenuButtons[i].gameObject.activeSelf || !_mainMenuButtons[i].transform.parent.gameObject.activeSelf)
            {
                _mainMenuButtons.Remove(_mainMenuButtons[i]);
                i--;
            }
        }

        _firstTime = true;
        _menuIndex = 0;
        // At least one entry must survive pruning, or this indexing fails.
        _mainMenuButtons[_menuIndex].SetEffect(true);
        Debug.Log("MAIN MENU ACTIVADAS");
    }

    public override void DeactivateController()
    {
        base.DeactivateController();
        // Reset here as well so the next activation also skips its first frame.
        _firstTime = true;
    }
    private void Update()
    {
        if (!_active)
        {
            return;
        }

        if (GConsoleSimpleToggle.IsAnyConsoleActive())
        {
            return;
        }

        // chwilowa logika z jakiegos powodu zauwazyl ze wcisnal strzalke i skakal o 2 opcje do przodu teraz jest na pozniejszym etapie sprawdzany input zeby tego uniknac
        if (_firstTime)
        {
            _firstTime = false;
            return;
        }

        if (_player.GetButtonDown("DownButton") && _menuIndex < _mainMenuButtons.Count - 1)
        {
            _mainMenuButtons[_menuIndex].SetEffect(false);
            _menuIndex++;
            _mainMenuButtons[_menuIndex].SetEffect(true);
        }
        if (_player.GetButtonDown("UpButton") && _menuIndex > 0)
        {
            _mainMenuButtons[_menuIndex].SetEffect(false);
            _menuIndex--;
            _mainMenuButtons[_menuIndex].SetEffect(true);
        }
        if (_player.GetButtonDown("Enter"))
        {
            Debug.Log("MENU " + _menuIndex + " ACTIVADAS");
            _mainMenuButtons[_menuIndex].SetEffect(false);
            _mainMenuButtons[_menuIndex].ClickButton();
            DeactivateController();
        }
    }
}
