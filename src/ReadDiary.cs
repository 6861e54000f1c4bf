/*
 * While active, left and right presses click the diary's arrow buttons, and Escape disables the
 * activity, then clicks the close button.
 */
using UnityEngine;
using UnityEngine.UI;


public class ReadDiary : ActivityController
{
    [SerializeField]
    private Button _leftArrow;
    
    [SerializeField]
    private Button _rightArrow;

    [SerializeField]
    private Button _closeAlbum;

    private void Update()
    {
        if(!_active)
        {
            return;
        }

        if(_player.GetButtonDown("LeftButton"))
        {
            _leftArrow.onClick.Invoke();
        }

        if(_player.GetButtonDown("RightButton"))
        {
            _rightArrow.onClick.Invoke();
        }

        if(_player.GetButtonDown("Escape"))
        {
            // Because the activity is disabled before the click, the close handlers run with it
            // already inactive.
            DisableActivity();
            _closeAlbum.onClick.Invoke();
        }
    }
}
