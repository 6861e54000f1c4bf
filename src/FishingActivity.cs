/*
 * Each active frame, builds a rod-movement vector from the controller's horizontal and vertical
 * axes and passes it to the fishing controller only when the stick is off centre.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class FishingActivity : ActivityController
{
    [SerializeField]
    private FishingActivityController _fishingActivityController;

    private Vector3 _rodMovement;

    private void Update()
    {
        if(!_active)
        {
            return;
        }

        // The vector is cleared every frame, so it holds only this frame's input and never
        // accumulates.
        _rodMovement = Vector3.zero;

        if (_player.GetAxis("UIHorizontal") > 0f)
        {
            _rodMovement = new Vector3(_rodMovement.x + _player.GetAxis("UIHorizontal"), _rodMovement.y, _rodMovement.z);                
        }
        if (_player.GetAxis("UIHorizontal") < 0f)
        {
           _rodMovement = new Vector3(_rodMovement.x + _player.GetAxis("UIHorizontal"), _rodMovement.y, _rodMovement.z);               
        }
        if (_player.GetAxis("UIVertical") > 0f)
        {
            _rodMovement = new Vector3(_rodMovement.x, _rodMovement.y + _player.GetAxis("UIVertical"), _rodMovement.z);             
        }
        if (_player.GetAxis("UIVertical") < 0f)
        {
            _rodMovement = new Vector3(_rodMovement.x, _rodMovement.y + _player.GetAxis("UIVertical"), _rodMovement.z);                
        }

        // Horizontal -0.3 with vertical 0 gives (-0.3, 0, 0), which is forwarded; with both at 0
        // nothing is sent.
        if(_rodMovement != Vector3.zero)
        {
            _fishingActivityController.HandleJoystickMovement(_rodMovement);
        } 
    }
}
