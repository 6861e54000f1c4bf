/*
 * Turns controller presses into clicks on the crafting screen's buttons while the activity is
 * active and a controller is selected. The first Enter clicks choose-craft, and later Enters only
 * raise a flag that GetActionCrafting consumes, clicking the craft button once per flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CraftActivity : ActivityController
{
    /// <summary>
    /// Only the first Awake assigns it; later copies leave it on the first instance.
    /// </summary>
    public static CraftActivity instance;

    [SerializeField]
    private Button _leftArrow;

    [SerializeField]
    private Button _rightArrow;

    [SerializeField]
    private Button _chooseCraft;

    [SerializeField]
    private Button _craftButton;

    private bool _crafting = false;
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

        if(_player.GetButtonDown("LeftButton"))
        {
            _leftArrow.onClick.Invoke();
        }

        if(_player.GetButtonDown("RightButton"))
        {
            _rightArrow.onClick.Invoke();
        }

        if(_player.GetButtonDown("Enter"))
        {
            if(_crafting)
            {
                // Returning keeps a second Enter from clicking choose-craft again.
                _actionCrafting = true;
                return;
            }

            _crafting = true;
            _chooseCraft.onClick.Invoke();
        }
    }

    public override void ActivateActivity()
    {
        base.ActivateActivity();

        _crafting = false;
        _actionCrafting = false;
    }

    public bool GetActionCrafting()
    {
        // The flag is read before it is cleared, so the call reports true once per raised flag.
        bool result = _actionCrafting;

        if(_actionCrafting)
        {
            _craftButton.onClick.Invoke();
            _actionCrafting = false;
        }

        return result;
    }
}
