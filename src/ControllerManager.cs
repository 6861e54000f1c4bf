/*
 * Switches the UI between controller and mouse modes: it mirrors the shared ControllerSelector
 * flag, shows the matching icon, hides the other and fires that mode's event. ChangeController
 * flips the flag and writes it back to the selector, so later reads elsewhere see the new mode.
 */
using UnityEngine;
using UnityEngine.Events;

public class ControllerManager : MonoBehaviour
{
    [SerializeField] private UnityEvent _onControllerActive;
    [SerializeField] private UnityEvent _onMouseActive;

    [SerializeField] private GameObject _mouseImage;
    [SerializeField] private GameObject _controllerImage;


    private bool _controller;


    /// <summary>
    /// Reads the shared flag first, so the stored input state is applied.
    /// </summary>
    private void Awake()
    {
        CheckController();
        SetDevice();
    }

    public void CheckController()
    {
        _controller = ControllerSelector.instance.useController;
    }

    public void ChangeController()
    {
        _controller = !_controller;
        // Written back so MenuController.ActivateController and NavigationManager, which read this
        // flag, follow the toggle.
        ControllerSelector.instance.useController = _controller;
        SetDevice();
    }



    private void SetDevice()
    {
        if (_controller)
        {
            _controllerImage.SetActive(true);
            _mouseImage.SetActive(false);
            _onControllerActive.Invoke();
        }
        else
        {
            _controllerImage.SetActive(false);
            _mouseImage.SetActive(true);
            _onMouseActive.Invoke();
        }
    }
}
