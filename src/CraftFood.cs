/*
 * Maps controller input onto the baking screen while active with a controller selected. The arrows
 * are clicked only while their objects are active. The first Enter clicks choose-craft and sets
 * _baking, and later Enters raise a flag that GetActionCrafting consumes by clicking the baking
 * button once. DisableActivity clears _baking, so the next session starts at choosing.
 */
using UnityEngine;
using UnityEngine.UI;


public class CraftFood : ActivityController
{
    public static CraftFood instance;

    [SerializeField]
    private Button _leftArrow;

    [SerializeField]
    private Button _rightArrow;

    [SerializeField]
    private Button _chooseCraft;

    [SerializeField]
    private Button _bakingButton;

    private bool _baking = false;
    private bool _actionCrafting = false;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    private void Update()
    {
        if(!_active)
        {
            return;
        }
        
        if(!ControllerSelector.instance.useController)
        {
            return;
        }
        
        if(_player == null)
        {
            _player = Rewired.ReInput.players.GetPlayer(0);
        }

        // activeSelf checks only the arrow's own object, so a disabled arrow ignores the press.
        if(_player.GetButtonDown("LeftButton") && _leftArrow.gameObject.activeSelf)
        {
            _leftArrow.onClick.Invoke();
        }

        if(_player.GetButtonDown("RightButton") && _rightArrow.gameObject.activeSelf)
        {
            _rightArrow.onClick.Invoke();
        }

        if(_player.GetButtonDown("Enter"))
        {
            if(!_baking)
            {
                _chooseCraft.onClick.Invoke();
                _baking = true;
                // The return stops the same press from also raising the baking flag.
                return;
            }

            _actionCrafting = true;
        }
    }

    public override void DisableActivity()
    {
        base.DisableActivity();

        _baking = false;
    }

    public bool GetActionCrafting()
    {
        bool result = _actionCrafting;

        if(_actionCrafting)
        {
            _bakingButton.onClick.Invoke();
            _actionCrafting = false;
        }

        return result;
    }
}
