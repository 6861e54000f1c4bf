/*
 * Activity in which the player moves a selected sponge or bandage UI element with the UI axes and
 * drops it with the top action button. Selecting an item sets it as the moved object, fires its
 * start-drag event and sets _active; dropping fires the matching end-drag event and stops movement
 * until the next selection.
 */
using UnityEngine;
using UnityEngine.Events;

public class BathKid : ActivityController
{
    [SerializeField] RectTransform _spongeObject, _bandageObject;
    /// <summary>
    /// Anchored-position units per second at full axis deflection; with a speed of 200 and an axis
    /// value of 0.5, the item moves 100 units per second.
    /// </summary>
    [SerializeField] private float _speed;

    [SerializeField] UnityEvent _onSpongeStartDrag;
    [SerializeField] UnityEvent _onSpongeEndDrag;

    [SerializeField] UnityEvent _onBandageStartDrag;
    [SerializeField] UnityEvent _onBandageEndDrag;

    RectTransform _selectedObject;

    private bool _sponge;

    private void Update()
    {
        if (!_active)
        {
            return;
        }

        // The positive and negative branches apply the same formula, so together they add axis ×
        // speed × deltaTime; an axis of zero changes nothing.
        if (_player.GetAxis("UIHorizontal") > 0)
        {
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x + (_player.GetAxis("UIHorizontal") * _speed * Time.deltaTime), _selectedObject.anchoredPosition.y);
        }
    
        if(_player.GetAxis("UIHorizontal") < 0)
        {
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x + (_player.GetAxis("UIHorizontal") * _speed * Time.deltaTime), _selectedObject.anchoredPosition.y);
        }

        if (_player.GetAxis("UIVertical") > 0)
        {
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x, _selectedObject.anchoredPosition.y + (_player.GetAxis("UIVertical") * _speed * Time.deltaTime));
        }
    
        if (_player.GetAxis("UIVertical") < 0)
        {
            _selectedObject.anchoredPosition = new Vector2(_selectedObject.anchoredPosition.x, _selectedObject.anchoredPosition.y + (_player.GetAxis("UIVertical") * _speed * Time.deltaTime));
        }

        // Dropping clears _active, so movement and this check stop until an item is selected
        // again.
        if (_player.GetButtonDown("ActionTopButton"))
        {
            _active = false;

            // Only the end event of the last-selected item fires; the return skips the bandage
            // event.
            if (_sponge)
            {
                _onSpongeEndDrag?.Invoke();
                return;
            }
            
            _onBandageEndDrag?.Invoke();
        }

    }

    public void SelectSponge()
    {    
        _selectedObject = _spongeObject;
        _onSpongeStartDrag?.Invoke();
        _sponge = true;
        _active = true;
    }

    public void SelectBandage()
    {
        _selectedObject = _bandageObject;
        _onBandageStartDrag?.Invoke();
        _sponge = false;
        _active = true;
    }

    public override void DisableActivity()
    {
        base.DisableActivity();
        _active = false;
    }
}
