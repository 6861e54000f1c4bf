/*
 * Lets the controller choose between going home and working overtime. Activation selects go home,
 * and lights its glow only with controller input. RightButton moves the selection to overtime and
 * LeftButton moves it back. Enter clicks the selected button and disables the activity. The first
 * active frame after each activation is skipped.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class WorkActivity : ActivityController
{
    [SerializeField]
    private Button _goToHome;
    [SerializeField]
    private GameObject _goToHomeGlow;
    [SerializeField]
    private Button _workOvertime;
    [SerializeField]
    private GameObject _workOvertimeGlow;

    private bool _goToHomeActive;
    private bool _firstTime = true;

    void Update()
    {
        if (!_active)
            return;
        if (_firstTime)
        {
            _firstTime = false;
            return;
        }
            

        if (_goToHomeActive)
        {
            if (_player.GetButtonDown("RightButton"))
            {
                // The selection moves right only when the overtime button's color multiplier is
                // above 1.5; for example, a multiplier of 1 keeps go home selected and 2 lets it
                // move.
                if (_workOvertime.colors.colorMultiplier > 1.5f)
                {
                    _goToHomeActive = false;
                    _goToHomeGlow.SetActive(false);
                    _workOvertimeGlow.SetActive(true);
                }
            }

            if (_player.GetButtonDown("Enter"))
            {
                _goToHome.onClick.Invoke();
                // After the click, the activity ends here, so Update stops at the active check
                // from the next frame on.
                DisableActivity();
            }
        }
        else
        {
            if (_player.GetButtonDown("LeftButton"))
            {
                _goToHomeActive = true;
                _goToHomeGlow.SetActive(true);
                _workOvertimeGlow.SetActive(false);
            }

            if (_player.GetButtonDown("Enter"))
            {
                _workOvertime.onClick.Invoke();
                DisableActivity();
            }
        }

        
    }

    public override void ActivateActivity()
    {
        base.ActivateActivity();

        if (ControllerSelector.instance.useController)
        {
            _goToHomeGlow.SetActive(true);
        }

        // The overtime glow is hidden with either input method, while the go-home glow is lit only
        // for the controller.
        _workOvertimeGlow.SetActive(false);
        _goToHomeActive = true;
        _firstTime = true;
    }
}
