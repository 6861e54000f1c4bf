/*
 * While active, each Enter press from the controller clicks the newspaper button by invoking its
 * onClick event.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewspaperController : ActivityController
{
    [SerializeField]
    private Button _newspaperButton;

    private void Update()
    {
        if(!_active)
        {
            return;
        }
        
        if(_player.GetButtonDown("Enter"))
        {
            _newspaperButton.onClick.Invoke();
        }
    }
}
