/*
 * Shows an inventory as a carousel, with a middle item flanked by previous and next slots. Each
 * refresh reloads the item list, filtered by ItemType unless that is Unspecified, hides the side
 * slots and then fills slots according to the item count. Next and previous always wrap around.
 * Both buttons are enabled whenever there are at least two items.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Inventory;
using UnityEngine;

public class ItemTripleInventoryDisplay : ItemInventoryDisplay
{
    [Header("Item displays")]
    public ItemDisplay MiddleItem;
    public ItemDisplay PreviousItem;
    public ItemDisplay NextItem;
    [Tooltip("Used as temporary item when tweening")]
    public ItemDisplay UtilityItem;

    protected override void NextInternal()
    {
        Index++;

        if (Index >= ItemCount)
        {
            Index = 0;
        }

        UpdateDisplayInternal();
    }

    private void CheckButtons()
    {
    }

    protected override void PreviousInternal()
    {
        Index--;

        if (Index < 0)
        {
            Index = ItemCount - 1;
        }

        UpdateDisplayInternal();
    }

    protected override void DisableItemDisplay()
    {
        PreviousItem.Disable();
        NextItem.Disable();
        MiddleItem.Disable();
        UpdateButtonDisplay();
    }

    protected override void UpdateDisplayInternal()
    {
        // The list is rebuilt from the inventory on every refresh, so Index can point past a
        // shorter list; the fill methods reset it to 0 in that case.
        items.Clear();
        if (ItemType != Lantaro.MyChild.Model.ItemType.Unspecified)
        {
            items = Inventory.ItemsByType(ItemType);
        }
        else
        {
            items = Inventory.SortedItems;
        }

        PreviousItem.Disable();
        NextItem.Disable();

        // One item fills only the middle slot and two use the double layout. Any other count,
        // including zero, goes to UpdateDisplayMore, which returns at once on an empty list.
        if (items.Count == 1)
        {
            UpdateDisplaySingle();
        }

        else if (items.Count == 2)
        {
            UpdateDisplayDouble();
        }
        else
        {
            UpdateDisplayMore();
        }
    }

    protected override void UpdateButtonDisplayInternal()
    {
        if (ItemCount < 2)
        {
            ButtonNextState = false;
            ButtonPreviousState = false;
        }
        else
        {
            ButtonNextState = true;
            ButtonPreviousState = true;
        }
    }

    protected override int NumItemsToDisplay => 3;

    private void UpdateDisplaySingle()
    {
        Index = 0;
        MiddleItem.GameItem = items[Index];
    }

    private void UpdateDisplayDouble()
    {
        // Index past the last item is reset to 0 before the range check below.
        if (items.Count == 0) return;

        if (Index >= items.Count) Index = 0; //Fix - occasionally after changing pages, this is accidentally 3

        if (Index > items.Count - 1)
        {
            Log.Warn("Item double display did not have the expected number of items, so stopping looping", this);
            return;
        }
        MiddleItem.GameItem = items[Index];
        // otherIndex is the item not in the middle. Without looping, item 0 only appears as
        // previous and item 1 only as next; for example, Index 1 shows item 0 on the left and
        // leaves the right slot hidden.
        int otherIndex = Index == 0 ? 1 : 0;
        if (_loopDisplay || otherIndex == 0)
        {
            PreviousItem.GameItem = items[otherIndex];
        }
        if (_loopDisplay || otherIndex == 1)
        {
            NextItem.GameItem = items[otherIndex];
        }
    }

    private void UpdateDisplayMore()
    {
        if (items.Count == 0) return;

        if (Index >= items.Count) Index = 0;

        MiddleItem.GameItem = items[Index];

        // Neighbours wrap around; for example, with four items and Index 0, previous shows item 3
        // and next shows item 1.
        int nextIndex = Index + 1 >= ItemCount ? 0 : Index + 1;
        int previousIndex = Index - 1 < 0 ? ItemCount - 1 : Index - 1;

        PreviousItem.GameItem = items[previousIndex];

        NextItem.GameItem = items[nextIndex];
    }
}
