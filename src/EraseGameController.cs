/*
 * Two-choice menu driven by the Rewired player: on activation it collects the buttons active in
 * the hierarchy, and each frame while active it moves the glow between the first two with
 * right/left navigation and clicks the chosen one on Enter.
 */
using System.Collections.Generic;
using UnityEngine;

public class EraseGameController : MenuController
{
    [SerializeField] private List<MainMenuButtonController> _buttons = new List<MainMenuButtonController>();
    private List<MainMenuButtonController> _usedButtons = new List<MainMenuButtonController>();

    private bool _firstButton = true;

    public override void ActivateController()
    {
        base.ActivateController();
        // Rebuilt on each activation so buttons hidden since the last time are skipped; at least
        // two must be active, as Update reads indices 0 and 1.
        _usedButtons.Clear();
        for (int i = 0; i < _buttons.Count; i++)
        {
            if (_buttons[i].gameObject.activeInHierarchy)
            {
                _usedButtons.Add(_buttons[i]);
            }
        }
        _firstButton = true;
    }

    private void Update()
    {
        if (!_active)
        {return;}

        if (_player.GetButtonDown("RightNavigation") && _firstButton)
        {
            _firstButton = false;
            _usedButtons[0].SetEffect(false);
            _usedButtons[1].SetEffect(true);
        }
        if (_player.GetButtonDown("LeftNavigation") && !_firstButton)
        {
            _firstButton = true;
            _usedButtons[0].SetEffect(true);
            _usedButtons[1].SetEffect(false);
        }

        if (_player.GetButtonDown("Enter"))
        {
            if (_firstButton)
            {
                _usedButtons[0].ClickButton();
            }
            else
            {
                _usedButtons[1].ClickButton();
            }
        }
    }

}
