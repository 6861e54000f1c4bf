/*
 * Shows one inventory item at a time through the first ItemDisplay found on this object or its
 * children, paging with next and previous buttons. Button states depend on the item count, on
 * looping and on the current position.
 */
using Lantaro.MyChild;
using Lantaro.MyChild.Inventory;
using System.Collections.Generic;
using UnityEngine;

public class ItemSingleInventoryDisplay : ItemInventoryDisplay
{
    [ContextMenu("GatherItemDisplays")]
    public override void GatherItemDisplays()
    {
        _itemDisplayList = new List<ItemDisplay>();
        _itemDisplayList.Add(GetComponentInChildren<ItemDisplay>());
    }

    protected override void UpdateButtonDisplayInternal()
    {
        // Example: with three items, no looping and Index 2, the next button is hidden and the
        // previous button is shown.
        if (ItemCount < 2)
        {
            ButtonNextState = false;
            ButtonPreviousState = false;
        }
        else if(_loopDisplay)
        {
            ButtonNextState = true;
            ButtonPreviousState = true;
        }
        else if (Index == 0)
        {
            ButtonNextState = true;
            ButtonPreviousState = false;
        }
        else if (Index == items.Count - 1)
        {
            ButtonNextState = false;
            ButtonPreviousState = true;
        }
        else
        {
            ButtonNextState = true;
            ButtonPreviousState = true;
        }
    }

    protected override int NumItemsToDisplay => 1;

    [ContextMenu("Next")]
    protected override void NextInternal()
    {
        ButtonPreviousState = true;
        Index++;

        // The index wraps to the first item only when looping; otherwise it keeps the incremented
        // value.
        if (_loopDisplay && Index >= items.Count)
        {
            Index = 0;
        }

        UpdateDisplay();
    }

    [ContextMenu("Previous")]
    protected override void PreviousInternal()
    {
        ButtonNextState = true;
        Index--;

        if (_loopDisplay && Index < 0)
        {
            // The index wraps to the last item only when looping.
            Index = items.Count - 1;
        }

        UpdateDisplay();
    }
}
