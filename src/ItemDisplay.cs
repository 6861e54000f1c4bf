/*
 * Shows a game item's sprite on the required Image and reports changes through UnityEvents. The
 * item is resolved lazily from a serialized name and resolved again whenever that name differs
 * from the cached item's name. Assigning GameItem refreshes the display, which either loads the
 * item's sprite and raises OnItemUpdated or hides the image and raises OnItemRemoved.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class GameItemEvent : UnityEngine.Events.UnityEvent<GameItem> { }

[RequireComponent(typeof(Image))]
public class ItemDisplay : ManagedBehaviour
{
    [SerializeField]
    [GameItem]
    private string _itemName = default;

    private GameItem _gameItem = null;

    private Image _image;

    /// <summary>
    /// Also fetched lazily, because callers can reach it before OnAwake runs.
    /// </summary>
    public Image Image
    {
        get
        {
            if(_image == null)
            {
                _image = GetComponent<Image>();
            }

            return _image;
        }
    }

    protected override void OnAwake()
    {
        _image = GetComponent<Image>();
        base.OnAwake();
    }

    public GameItem GameItem
    {
        get
        {
            if(_gameItem is null || _gameItem.Name != _itemName)
            {
                _gameItem = GameRules.Get<GameItem>(_itemName, false);
            }
            return _gameItem;
        }
        set
        {
            // Assigning null keeps the old name, so the getter used by UpdateDisplay looks the
            // item up again by that name.
            _gameItem = value;
            
            if(!(_gameItem is null))
            {
                _itemName = value.Name;
            }

            UpdateDisplay(false);
        }
    }

    public GameItemEvent OnItemUpdated;
    public UnityEngine.Events.UnityEvent OnItemRemoved;


    [ContextMenu("UpdateDisplay")]
    protected virtual void UpdateDisplay(bool unloadPreviousAsset = true)
    {
        if(GameItem == null)
        {
            Disable();
            return;
        }

        // The sprite currently shown is marked for unloading before the new one is loaded into the
        // same Image.
        SimpleResourceHandler.MarkSpriteForImageToUnload(Image);

        SimpleResourceHandler.LoadSpriteForImage(Image, GameItem.GetResource());

        Enable();
        OnItemUpdated.Invoke(GameItem);
    }

    public void Enable()
    {
        Image.enabled = true;
    }

    public void Disable()
    {
        Image.enabled = false;
        OnItemRemoved.Invoke();
    }

    public void UnloadImage()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(Image);
    }
}
