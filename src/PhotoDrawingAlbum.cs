/*
 * While active, left and right presses click the album's arrow buttons, and Escape disables the
 * activity before clicking the close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotoDrawingAlbum : ActivityController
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
            // Disabling first means the close button's handlers run with this activity already
            // inactive.
            DisableActivity();
            _closeAlbum.onClick.Invoke();
        }
    }
}
