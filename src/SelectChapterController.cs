/*
 * Vertical chapter list: activation keeps the buttons whose own object is active and lights the
 * first; while active, up/down move the glow, Enter clicks the selected chapter and deactivates,
 * and Escape deactivates and returns to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class SelectChapterController : MenuController
{
    [SerializeField] private List<MainMenuButtonController> _buttons = new List<MainMenuButtonController>();
    private List<MainMenuButtonController> _usedButtons = new List<MainMenuButtonController>();
    private int _selectedButton;

    public override void ActivateController()
    {
        base.ActivateController();

        _usedButtons.Clear();

        for (int i = 0; i < _buttons.Count; i++)
        {
            // activeSelf checks only the button's own flag, so a button under an inactive parent
            // is still included.
            if (_buttons[i].gameObject.activeSelf)
            {
                _usedButtons.Add(_buttons[i]);
            }
        }
        _selectedButton = 0;
        // Index 0 is read, so at least one button must be active.
        _usedButtons[_selectedButton].SetEffect(true);
    }

    public override void DeactivateController()
    {
        base.DeactivateController();
    }

    private void Update()
    {
        if (!_active)
        {return;}

        if (_player.GetButtonDown("DownButton") && _selectedButton < _usedButtons.Count - 1)
        {
            _usedButtons[_selectedButton].SetEffect(false);
            _selectedButton++;
            _usedButtons[_selectedButton].SetEffect(true);
        }

        if (_player.GetButtonDown("UpButton") && _selectedButton > 0)
        {
            _usedButtons[_selectedButton].SetEffect(false);
            _selectedButton--;
            _usedButtons[_selectedButton].SetEffect(true);
        }

        if (_player.GetButtonDown("Enter"))
        {
            _usedButtons[_selectedButton].ClickButton();
            // Clearing the glow keeps the old choice from staying lit, since the next activation
            // lights index 0 afresh.
            _usedButtons[_selectedButton].SetEffect(false);
            DeactivateController();
        }

        if (_player.GetButtonDown("Escape"))
        {
            DeactivateController();
            _usedButtons[_selectedButton].SetEffect(false);
            NavigationManager.instance.ActivateController(MenuControllerKey.MainMenu);
        }
    }
}
