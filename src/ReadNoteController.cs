/*
 * While active, each Enter press from the controller clicks the note button through its onClick
 * event.
 */
using UnityEngine;
using UnityEngine.UI;


public class ReadNoteController : ActivityController
{
    [SerializeField]
    private Button _noteButton;

    private void Update()
    {
        if(!_active)
        {
            return;
        }
        
        if(_player.GetButtonDown("Enter"))
        {
            _noteButton.onClick.Invoke();
        }
    }
}
