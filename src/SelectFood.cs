/*
 * Drives a food activity with a controller while the activity is active and controller input is
 * selected. LeftButton and RightButton end any drag and click the left or right arrow. Any nonzero
 * UIHorizontal or UIVertical value starts a drag and moves the draggable object by axis × speed ×
 * frame time. StartEating and StopEating swap the normal and drag images and raise the start or
 * finish event only when _eating actually changes, so calling them every frame raises nothing
 * extra. Disabling the activity also ends a drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectFood : ActivityController
{
    [SerializeField]
    private Button _leftArrow;
    [SerializeField]
    private Button _rightArrow;
    [SerializeField]
    private RectTransform _draggableObject;
    [SerializeField]
    private float _speed;
    [SerializeField]
    private UnityEvent _onStartDrag;
    [SerializeField]
    private UnityEvent _onFinishDrag;
    [SerializeField]
    private Image _normalImage;
    [SerializeField]
    private Image _dragImage;

    /// <summary>
    /// True from the first axis movement until an arrow press or deactivation; it guards the drag
    /// events against firing twice.
    /// </summary>
    private bool _eating;

    private void Update()
    {
        if (!_active)
            return;
        if (!ControllerSelector.instance.useController)
            return;

        if (_player.GetButtonDown("LeftButton"))
        {
            // Ending the drag before the click raises the finish event and restores the normal
            // image before the arrow's listeners run.
            StopEating();
            _leftArrow.onClick.Invoke();
        }

        if (_player.GetButtonDown("RightButton"))
        {
            StopEating();
            _rightArrow.onClick.Invoke();
        }

        if (_player.GetAxis("UIHorizontal") > 0)
        {
            StartEating();
            // Example: an axis value of 0.5, speed 200 and a frame time of 0.02 s move the object
            // 2 units to the right.
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _draggableObject.anchoredPosition.y);
        }
        if (_player.GetAxis("UIHorizontal") < 0)
        {
            StartEating();
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _draggableObject.anchoredPosition.y);
        }

        // The horizontal and vertical checks are independent, so both axes can move the object in
        // the same frame, diagonally.
        if (_player.GetAxis("UIVertical") > 0)
        {
            StartEating();
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x, _draggableObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
        }
        if (_player.GetAxis("UIVertical") < 0)
        {
            StartEating();
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x, _draggableObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
        }
    }

    private void StartEating()
    {
        if (!_eating)
        {
            _onStartDrag?.Invoke();
            _eating = true;
            _normalImage.enabled = false;
            _dragImage.enabled = true;
        }
    }

    private void StopEating()
    {
        if (_eating)
        {
            _eating = false;
            _onFinishDrag?.Invoke();
            _normalImage.enabled = true;
            _dragImage.enabled = false;
        }
    }

    public override void DisableActivity()
    {
        base.DisableActivity();
        // Any drag still in progress is ended, which raises the finish event and brings back the
        // normal image.
        StopEating();
    }
}
