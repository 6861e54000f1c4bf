/*
 * Drives a drag-to-dress interaction. UpdateGameItem loads the clothing sprite into the draggable
 * image, and StartActivity hides the standard image and shows the draggable one. FailActivity and
 * StopActivity both restore the standard image and make the draggable one fully transparent. Only
 * StopActivity equips the clothing, falling back to the item on the linked ItemDisplay when none
 * was stored.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class ActivityChangeClothes : ManagedBehaviour
{
    private ClothingItem _clothingItem;

    [SerializeField]
    private Image StandardImage;

    [SerializeField]
    private Image RemainingImage;

    [SerializeField]
    private Image DraggableImage;

    [SerializeField]
    private ItemDisplay _itemDisplayReference;

    public void UpdateGameItem(GameItem item)
    {
        _clothingItem = item as ClothingItem;
        if (_clothingItem == null)
        {
            Log.Error("Inventory",
                "ActivityEat received item " + item.Name + " to consume, but it's not ClothinItem");
            return;
        }
        // The old sprite is marked for unloading before the new one is loaded into the same Image.
        SimpleResourceHandler.MarkSpriteForImageToUnload(DraggableImage);

        SimpleResourceHandler.LoadSpriteForImage(DraggableImage , _clothingItem.GetResource());
    }

    public void StartActivity()
    {
        this.StandardImage.enabled = false;
        // White tint shows the sprite unaltered, while Color.clear hides it without disabling the
        // component.
        this.DraggableImage.color = Color.white;
    }

    public void FailActivity()
    {
        this.StandardImage.enabled = true;
        this.DraggableImage.color = Color.clear;

    }

    public void StopActivity()
    {
        this.StandardImage.enabled = true;
        this.DraggableImage.color = Color.clear;
        ChangeClothes();
    }


    /// <summary>
    /// When no clothing item was stored, or a non-clothing item cleared it, the ItemDisplay's item
    /// is cast as a fallback.
    /// </summary>
    private void ChangeClothes()
    {
        if (_clothingItem == null && _itemDisplayReference != null)
        {
            GameItem gameItem = _itemDisplayReference.GameItem;
            if (gameItem != null)
            {
                _clothingItem = gameItem as ClothingItem;
            }
        }

        if (_clothingItem == null)
        {
            Log.Error("Inventory", "Unable to equip clothes, since variable is null");
            return;
        }
        _clothingItem.Equip();
    }
}
