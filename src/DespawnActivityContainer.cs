/*
 * Resets the displayed crafting item's progress to zero, then despawns the nearest
 * SpawnablePlacement on this object or its parents.
 */
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class DespawnActivityContainer : MonoBehaviour
{
    [SerializeField]
    private ItemDisplay _itemDisplay;
    public void Despawn()
    {
        if(_itemDisplay != null)
        {
            var craftingItem = _itemDisplay.GameItem as CraftingItem;
            if(craftingItem != null)
                craftingItem.SetProgress(0);
            else
                Debug.Log("crafting item was null");
        }
        // The despawn step runs even when there is no item display or the item is not a crafting
        // item.
        var spawnable = GetComponentInParent<SpawnablePlacement>();
        if(spawnable != null)
            spawnable.Despawn();
        else
            PRIBEVAN.Log.Error("Could not find spawnable placement in parents");
    }
}
