/*
 * Adds controller input to the shop activity; the first instance is kept as a static singleton.
 * While the activity is active and controller input is in use, LeftButton and RightButton move the
 * highlight among available items, ActionTopButton adds the highlighted item, ActionButton returns
 * one unit from the highlighted cart slot, the navigation buttons change page, and Enter clicks
 * the cash button. The cart counts units per item label, and each distinct label takes one of at
 * most four cart slots; _itemToBuyIndex is the highlighted slot.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class ShopItems : ActivityController
{
    public static ShopItems instance;

    [SerializeField]
    private List<ShopItem> _shopItems = new List<ShopItem>();
    [SerializeField]
    private List<ShopToBuyItem> _shopToBuyItems = new List<ShopToBuyItem>();
    [SerializeField]
    private Button _rightButton;
    [SerializeField]
    private Button _leftButton;
    [SerializeField]
    private Button _cashButton;

    /// <summary>
    /// Maps item label text to the number of units added. The removal code reads keys by position,
    /// using their order as the order in which slots were taken.
    /// </summary>
    private Dictionary<string, int> _itemsToBuy = new Dictionary<string, int>();
    private int _itemIndex;
    /// <summary>
    /// Number of distinct labels in the cart; the add branch caps it at 4.
    /// </summary>
    private int _itemsToBuySlots;
    /// <summary>
    /// Highlighted cart slot. It advances when a new label is added, steps back when a label is
    /// removed, and resets to 0 on a page change.
    /// </summary>
    private int _itemToBuyIndex;
    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    void Update()
    {
        if (!_active)
            return;
        if (!ControllerSelector.instance.useController)
            return;
        // The player is fetched here if nothing has set it yet.
        if (_player == null)
            _player = Rewired.ReInput.players.GetPlayer(0);

        if (_player.GetButtonDown("RightButton"))
        {
            NextItem();
        }
        if (_player.GetButtonDown("LeftButton"))
        {
            PreviousItem();
        }
        if (_player.GetButtonDown("ActionTopButton"))
        {
            // Once four slots are taken, every add is refused, including another unit of an item
            // that is already in the cart.
            if (_itemsToBuySlots < 4)
            {
                // The item's own add-to-cart button is clicked before the cart bookkeeping runs.
                _shopItems[_itemIndex].AddToCart();
                if (!_itemsToBuy.ContainsKey(_shopItems[_itemIndex].textMesh.text))
                {
                    // The first distinct item lights the current slot. Each later one moves the
                    // highlight forward; for example, adding A then B lights slot 0, then hides it
                    // and lights slot 1.
                    if (_itemsToBuy.Count != 0)
                    {
                        _shopToBuyItems[_itemToBuyIndex].HideButton();
                        _itemToBuyIndex++;
                        _shopToBuyItems[_itemToBuyIndex].ShowButton();
                    }
                    else
                    {
                        _shopToBuyItems[_itemToBuyIndex].ShowButton();
                    }

                    _itemsToBuy.Add(_shopItems[_itemIndex].textMesh.text, 1);
                    _itemsToBuySlots++;
                }
                else
                {
                    // A label already in the cart gains one unit without taking a slot.
                    _itemsToBuy[_shopItems[_itemIndex].textMesh.text]++;
                }
            }
        }
        // Removal invokes the highlighted slot's return button and decrements the entry that took
        // that slot, the keys standing in the order their slots were taken.
        if (_player.GetButtonDown("ActionButton"))
        {
            if (_itemsToBuySlots > 0)
            {
                _shopToBuyItems[_itemToBuyIndex].ReturnItem();
                var key = System.Linq.Enumerable.ElementAt(_itemsToBuy.Keys, _itemToBuyIndex);
                _itemsToBuy[key]--;
                // The key is dropped, its slot freed and the highlight moved back only when the
                // count reaches zero. For example, with A×2, the first press leaves A=1 and the
                // second press removes A.
                if (_itemsToBuy[key] <= 0)
                {
                    _itemsToBuy.Remove(key);
                    _shopToBuyItems[_itemToBuyIndex].HideButton();
                    // At slot 0 the highlight stays where it is and is left hidden.
                    if (_itemToBuyIndex > 0)
                    {
                        _itemToBuyIndex--;
                        _shopToBuyItems[_itemToBuyIndex].ShowButton();
                    }
                    _itemsToBuySlots--;
                }
            }
        }
        // Page change moves the cart highlight back to slot 0.
        if (_player.GetButtonDown("RightNavigation"))
        {
            _rightButton.onClick.Invoke();
            _shopToBuyItems[_itemToBuyIndex].HideButton();
            _itemToBuyIndex = 0;
            _shopToBuyItems[_itemToBuyIndex].ShowButton();
        }
        if (_player.GetButtonDown("LeftNavigation"))
        {
            _leftButton.onClick.Invoke();
            _shopToBuyItems[_itemToBuyIndex].HideButton();
            _itemToBuyIndex = 0;
            _shopToBuyItems[_itemToBuyIndex].ShowButton();
        }
        if (_player.GetButtonDown("Enter"))
        {
            _cashButton.onClick.Invoke();
        }
    }

    public override void ActivateActivity()
    {
        base.ActivateActivity();
        _itemIndex = 0;
        // Each activation starts the highlight on the first item.
        _shopItems[_itemIndex].ShowButton();

    }

    public override void DisableActivity()
    {
        base.DisableActivity();
        // This hides every item and cart-slot highlight; the cart dictionary and the slot counters
        // keep their values.
        for(int i = 0; i < _shopItems.Count; i++)
        {
            _shopItems[i].HideButton();
        }
        for(int i = 0; i < _shopToBuyItems.Count; i++)
        {
            _shopToBuyItems[i].HideButton();
        }

    }

    private void NextItem()
    {
        // Moves only to the next item, and only if that item is available, so an unavailable item
        // blocks movement past it.
        if(_shopItems.Count > _itemIndex+1 && _shopItems[_itemIndex+1].CheckAvailability())
        {
            _shopItems[_itemIndex].HideButton();
            _itemIndex++;
            _shopItems[_itemIndex].ShowButton();
        }
    }

    private void PreviousItem()
    {
        // Mirrors NextItem: it moves left only onto an available item and stops at index 0.
        if(_itemIndex - 1 >=0 && _shopItems[_itemIndex - 1].CheckAvailability())
        {
            _shopItems[_itemIndex].HideButton();
            _itemIndex--;
            _shopItems[_itemIndex].ShowButton();
        }
    }

}
