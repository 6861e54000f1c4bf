/*
 * Each frame, unless a console is open, an Enter press on Rewired player 0 clicks the notification
 * button while that button component is enabled.
 */
using PRIBEVAN;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class NotificationController : MonoBehaviour
{
    [SerializeField]
    private Button _notificationButton;
    
    Player _player;
    void Awake()
    {
        _player = ReInput.players.GetPlayer(0);
    }

    private void Update()
    {
        if (GConsoleSimpleToggle.IsAnyConsoleActive())
            return;

        // This tests the Button component's enabled flag, not whether its game object is active.
        if (_notificationButton.enabled)
        {
            if (_player.GetButtonDown("Enter"))
            {
                _notificationButton.onClick.Invoke();
            }
        }
    }
}
