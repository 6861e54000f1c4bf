/*
 * Yes/no prompt: activation collects the buttons active in the hierarchy and highlights the first;
 * while active, left/right move the glow between the two and Enter clicks the chosen one. Choosing
 * the second button also hands control back to the main menu, while choosing the first only
 * deactivates.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewGameController : MenuController
{
    [SerializeField] private List<MainMenuButtonController> _buttons = new List<MainMenuButtonController>();
    private List<MainMenuButtonController> _usedButtons = new List<MainMenuButtonController>();

    /// <summary>
    /// True when index 0 of _usedButtons is chosen, false for index 1.
    /// </summary>
    private bool _selectedYes;

    private void Update()
    {
        if (!_active)
        { return; }

        if (GConsoleSimpleToggle.IsAnyConsoleActive())
        {
            return;
        }

        if (_selectedYes)
        {
            if (_player.GetButtonDown("RightButton"))
            {
                _selectedYes = false;
                _usedButtons[0].SetEffect(false);
                _usedButtons[1].SetEffect(true);
            }

            if (_player.GetButtonDown("Enter"))
            {
                _usedButtons[0].ClickButton();
                DeactivateController();
            }
        }
        else
        {
            if (_player.GetButtonDown("LeftButton"))
            {
                _selectedYes = true;
                _usedButtons[0].SetEffect(true);
                _usedButtons[1].SetEffect(false);
            }

            if (_player.GetButtonDown("Enter"))
            {
                _usedButtons[1].ClickButton();
                DeactivateController();
                NavigationManager.instance.ActivateController(MenuControllerKey.MainMenu);
            }
        }
    }

    public override void ActivateController()
    {
        base.ActivateController();
        _selectedYes = true;
        // Rebuilt each time so buttons hidden since the last activation are left out.
        _usedButtons.Clear();
        for (int i = 0; i < _buttons.Count; i++)
        {
            if (_buttons[i].gameObject.activeInHierarchy)
            {
                _usedButtons.Add(_buttons[i]);
            }
        }
        // Needs at least two active buttons; the glow is reset so each activation starts on the
        // first.
        _usedButtons[0].SetEffect(true);
        _usedButtons[1].SetEffect(false);
    }

    public override void DeactivateController()
    {
        base.DeactivateController();
    }
}
