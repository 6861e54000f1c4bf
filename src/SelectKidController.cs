/*
 * Two-way pick screen: left/right forward to the arrow buttons, and Enter clicks whichever of the
 * two choice buttons is currently shown, then deactivates.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectKidController : MenuController
{
    [SerializeField] private Button _rightButton;
    [SerializeField] private Button _leftButton;

    [SerializeField] private Button _klausButton;
    [SerializeField] private Button _karinButton;

    private void Awake()
    {
        // Calls OnAwake itself so the Rewired player is still set.
        OnAwake();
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

        if (_player.GetButtonDown("LeftButton"))
        {
            _leftButton.onClick.Invoke();
        }
        if (_player.GetButtonDown("RightButton"))
        {
            _rightButton.onClick.Invoke();
        }
        if (_player.GetButtonDown("Enter"))
        {
            // Only the first button's own active flag is read; if it is hidden the second is
            // clicked without checking.
            if (_klausButton.gameObject.activeSelf)
            {
                _klausButton.onClick.Invoke();
            }
            else
            {
                _karinButton.onClick.Invoke();
            }
            DeactivateController();
        }
    }
}
