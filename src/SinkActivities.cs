/*
 * Lets the controller drag a comb or a scarf. SelectComb or SelectScarf picks the target, raises
 * its start event and activates the tool. Each active frame then moves the selected object by axis
 * × speed × frame time. ActionTopButton deactivates the tool and raises the end event that matches
 * the choice recorded in _comb.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class SinkActivities : ActivityController
{
    [SerializeField]
    private RectTransform _combObject;
    [SerializeField]
    private RectTransform _scarfObject;
    [SerializeField]
    private float _speed;
    [SerializeField]
    private UnityEvent _onCombStartDrag;
    [SerializeField]
    private UnityEvent _onCombEndDrag;
    [SerializeField]
    private UnityEvent _onScarfStartDrag;
    [SerializeField]
    private UnityEvent _onScarfEndDrag;

    /// <summary>
    /// Only the Select methods set this; Update moves it, so one of them must run before the
    /// activity becomes active.
    /// </summary>
    private RectTransform _selectedObject;
    private bool _comb;


    private void Update()
    {
        if (!_active)
            return;

        if (_player.GetAxis("UIHorizontal") > 0)
        {
            // Example: an axis value of -1, speed 300 and a frame time of 0.016 s move the object
            // 4.8 units to the left.
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _selectedObject.anchoredPosition.y);
        }
        if (_player.GetAxis("UIHorizontal") < 0)
        {
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x + _player.GetAxis("UIHorizontal") * _speed * Time.deltaTime, _selectedObject.anchoredPosition.y);
        }

        if (_player.GetAxis("UIVertical") > 0)
        {
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x, _selectedObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
        }
        if (_player.GetAxis("UIVertical") < 0)
        {
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x, _selectedObject.anchoredPosition.y + _player.GetAxis("UIVertical") * _speed * Time.deltaTime);
        }

        if (_player.GetButtonDown("ActionTopButton"))
        {
            // Clearing the flag first makes the end event fire once; later frames return early
            // until a tool is selected again.
            _active = false;
            if (_comb)
            {
                _onCombEndDrag?.Invoke();
            }
            else
            {
                _onScarfEndDrag?.Invoke();
            }
        }

    }

    public void SelectComb()
    {
        _selectedObject = _combObject;
        _onCombStartDrag?.Invoke();
        _comb = true;
        _active = true;
    }

    public void SelectScarf()
    {
        _selectedObject = _scarfObject;
        _onScarfStartDrag?.Invoke();
        _comb = false;
        _active = true;
    }

    public override void DisableActivity()
    {
        base.DisableActivity();
        // Clearing the flag after the base call stops Update from moving the tool; no end event is
        // raised on this path.
        _active = false;
    }
}
