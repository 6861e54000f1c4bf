/*
 * While active and revealing, the controller's stick axes move a star marker across a UI canvas,
 * and the paint card is scratched at the marker's position every frame. Enter clicks the finish
 * button once that button is shown in the hierarchy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rewired;

public class DrawActivity : ActivityController
{
    [SerializeField]
    private float _speed = 250f;

    [SerializeField]
    private RectTransform _starObject;

    [SerializeField]
    private UnityEvent _onStartMove;

    [SerializeField]
    private PaintCard _scratchCard;

    [SerializeField]
    private Button _finishDrawButton;

    private bool _revealing = true;

    private void Update()
    {
        if (!_active)
        {
            return;
        }

        if (_revealing)
        {
            if (_player.GetAxis("UIHorizontal") > 0f)
            {
                // The step is axis × speed × deltaTime: axis 0.5 at 60 fps with the default 250
                // moves 0.5 × 250 × 0.0167 ≈ 2.1 units this frame, and an axis of exactly 0 skips
                // both branches.
                _starObject.anchoredPosition = new Vector2(_starObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _starObject.anchoredPosition.y);
            }

            if (_player.GetAxis("UIHorizontal") < 0f)
            {
                _starObject.anchoredPosition = new Vector2(_starObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _starObject.anchoredPosition.y);
            }

            if (_player.GetAxis("UIVertical") > 0f)
            {
                _starObject.anchoredPosition = new Vector2(_starObject.anchoredPosition.x, _starObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
            }

            if (_player.GetAxis("UIVertical") < 0f)
            {
                _starObject.anchoredPosition = new Vector2(_starObject.anchoredPosition.x, _starObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
            }

            // This runs even when the stick is idle, at the unchanged position.
            _scratchCard.DoManualScratch(_starObject.anchoredPosition);
        }

        // activeInHierarchy is also false while any parent is hidden, so Enter does nothing until
        // the whole path to the button is shown.
        if(_player.GetButtonDown("Enter") && _finishDrawButton.gameObject.activeInHierarchy)
        {
            _finishDrawButton.onClick.Invoke();
        }
    }
}
