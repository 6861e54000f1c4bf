/*
 * Stores a clothing item passed through UpdateGameItem and equips it when ChangeClothes is called.
 * A non-clothing item clears the stored one, so a later ChangeClothes only logs an error.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;

public class ActivityClothes : ManagedBehaviour
{
    private ClothingItem _clothingItem;

    public void UpdateGameItem(GameItem item)
    {
        _clothingItem = item as ClothingItem;
        if (_clothingItem == null)
        {
            Log.Error("Inventory",
                "ActivityClothes received item " + item.Name + " to change into, but it's not ClothingItem");
            return;
        }
    }

    public void ChangeClothes()
    {
        if (_clothingItem == null)
        {
            Log.Error("Can't change clothes since there is no active clothing item");
            return;
        }

        _clothingItem.Equip();
    }
}
