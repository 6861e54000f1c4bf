/*
 * Lets the controller drag an object around a UI panel and flip through options. While active with
 * a controller selected, arrow presses end any drag and click the visible arrow buttons. Stick
 * input moves the draggable object and a companion image, and Enter ends the drag. A flag makes
 * the start and finish events fire once per drag, and DisableActivity returns both objects to
 * their anchors and fires the finish event.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.Events;


public class SelectClothes : ActivityController
{
    [SerializeField]
    private Button _leftArrow;

    [SerializeField]
    private Button _rightArrow;

    [SerializeField]
    private RectTransform _draggableObject;

    /// <summary>
    /// This is in units per second at full deflection; at 0 the stick still starts a drag but moves
    /// nothing.
    /// </summary>
    [SerializeField]
    private float _speed;

    [SerializeField]
    private UnityEvent _onStartDrag;

    [SerializeField]
    private UnityEvent _onFinishDrag;

    [SerializeField]
    private Image _normalImage;

    [SerializeField]
    private RectTransform _normalImageRectTransform;

    private bool _selectingClothes = false;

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

        if(_player.GetButtonDown("LeftButton") && _leftArrow.gameObject.activeInHierarchy)
        {
            // Ending the drag first fires the finish event before the arrow's click handlers run.
            StopSelectingClothes();
            _leftArrow.onClick.Invoke();
        }

        if(_player.GetButtonDown("RightButton") && _rightArrow.gameObject.activeInHierarchy)
        {
            StopSelectingClothes();
            _rightArrow.onClick.Invoke();
        }


        if(_player.GetAxis("UIHorizontal") > 0f)
        {
            StartSelectingClothes();
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _draggableObject.anchoredPosition.y);
            // The image is placed from the already-moved object plus one more step: with the
            // object at (0, 0), axis 1, speed 100 and deltaTime 0.01, the object moves to (1, 0)
            // and the image to (2, 0).
            _normalImageRectTransform.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _draggableObject.anchoredPosition.y);
        }

        if(_player.GetAxis("UIHorizontal") < 0f)
        {
            StartSelectingClothes();
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _draggableObject.anchoredPosition.y);
            _normalImageRectTransform.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _draggableObject.anchoredPosition.y);
        }

        if(_player.GetAxis("UIVertical") > 0f)
        {
            StartSelectingClothes();
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x, _draggableObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
            // When both axes move in one frame, this vertical update overwrites the image's
            // horizontal lead, leaving its x equal to the object's.
            _normalImageRectTransform.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x, _draggableObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
        }

        if(_player.GetAxis("UIVertical") < 0f)
        {
            StartSelectingClothes();
            _draggableObject.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x, _draggableObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
            _normalImageRectTransform.anchoredPosition = new Vector2(_draggableObject.anchoredPosition.x, _draggableObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
        }

        if(_player.GetButtonDown("Enter"))
        {
            StopSelectingClothes();
        }
    }

    private void StartSelectingClothes()
    {
        // The guard makes repeated stick frames fire the start event only once per drag.
        if(!_selectingClothes)
        {
          _onStartDrag?.Invoke();
          _selectingClothes = true;  
        }
    }

    private void StopSelectingClothes()
    {
        if(_selectingClothes)
        {
          _selectingClothes = false;  
          _onFinishDrag?.Invoke();
        }
    }

    public override void DisableActivity()
    {
        base.DisableActivity();

        // The flag is cleared directly, so the finish event below fires even when no drag was in
        // progress.
        _selectingClothes = false;

        ResetClothes();
        _onFinishDrag?.Invoke();
    }

    public void ResetClothes()
    {
        // A zero anchored position puts both objects back at their anchors, and the image loses
        // its one-step lead.
        _draggableObject.anchoredPosition = Vector2.zero;
        _normalImageRectTransform.anchoredPosition = Vector2.zero;
    }
}
