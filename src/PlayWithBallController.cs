/*
 * While active, each Enter press from the controller clicks the ball button through its onClick
 * event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayWithBallController : ActivityController
{
    [SerializeField]
    private Button _ballButton;

    private void Update()
    {
        if(!_active)
        {
            return;
        }
        
        if(_player.GetButtonDown("Enter"))
        {
            _ballButton.onClick.Invoke();
        }
    }
}
