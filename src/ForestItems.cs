/*
 * Cycles a highlight through a list of ForestItem entries, showing the activity button of one
 * available item at a time. Right navigation, left navigation and GetNextItem each hide the
 * current item's button. They then walk the list in a circle from the neighbour back to the
 * current index, stopping at the first item whose Button still exists. ActivateActivity hands
 * every item its Button and this manager, and ForestItem.GetItem calls GetNextItem after clicking,
 * so collecting an item moves the highlight on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ForestItems : ActivityController
{
    [SerializeField]
    private List<ForestItem> _forestItems = new List<ForestItem>();

    /// <summary>
    /// This is the index of the highlighted item; the list must be non-empty, because every search
    /// begins by indexing it.
    /// </summary>
    private int _itemIndex;

    private void Update()
    {
        if(!_active)
        {
           return;
        }

        if(_player.GetButtonDown("RightNavigation"))
        {
            bool _searchCurrentItem = true;
            int _searchIndex = 0;

            _forestItems[_itemIndex].HideButton();

            if(_itemIndex == _forestItems.Count - 1)
            {
                _searchIndex = 0;
            }
            else
            {
                _searchIndex = _itemIndex + 1;
            }

            // The current index is checked last and ends the loop, so a full circle always
            // terminates: with four items at index 1 the order is 2, 3, 0, 1. If no item is
            // available, every button stays hidden and the index is unchanged.
            while(_searchCurrentItem)
            {
               if(_searchIndex == _itemIndex)
               {
                   _searchCurrentItem = false;
               }

               if(_forestItems[_searchIndex].CheckAvailability())
               {
                   _forestItems[_searchIndex].ShowButton();
                   _itemIndex = _searchIndex;
                   _searchCurrentItem = false;
               }
               _searchIndex++;
               
               if(_searchIndex > _forestItems.Count - 1)
               {
                _searchIndex = 0;
               }

               
            }
        }

        if(_player.GetButtonDown("LeftNavigation"))
        {
            bool _searchCurrentItem = true;
            int _searchIndex = 0;

            _forestItems[_itemIndex].HideButton();

            if(_itemIndex == 0)
            {
                _searchIndex = _forestItems.Count - 1;
            }
            else
            {
                _searchIndex = _itemIndex - 1;
            }

            // This mirrors the right search, stepping backwards: with four items at index 1 the
            // order is 0, 3, 2, 1.
            while(_searchCurrentItem)
            {
               if(_searchIndex == _itemIndex)
               {
                   _searchCurrentItem = false;
               }

               if(_forestItems[_searchIndex].CheckAvailability())
               {
                   _forestItems[_searchIndex].ShowButton();
                   _itemIndex = _searchIndex;
                   _searchCurrentItem = false;
               }
               _searchIndex--;

               // After wrapping to the end, the last item is checked here right away, but only while
               // the search is still running.
               if(_searchIndex < 0)
               {
                _searchIndex = _forestItems.Count - 1;

                    if(_searchCurrentItem && _forestItems[_searchIndex].CheckAvailability())
                   {
                       _forestItems[_searchIndex].ShowButton();
                       _itemIndex = _searchIndex;
                       _searchCurrentItem = false;
                   }
               }
            }
        }
    }

    public override void ActivateActivity()
    {
        base.ActivateActivity();

        // Because the index starts at 0 before GetNextItem runs, item 0 is checked last: with
        // three available items, item 1 is highlighted first.
        _itemIndex = 0;

        for(int i = 0; i < _forestItems.Count; i++)
        {
            _forestItems[i].GetButtons(this);
        }

        GetNextItem();
    }

    public void GetNextItem()
    {
        bool _searchCurrentItem = true;
        int _searchIndex = 0;

        _forestItems[_itemIndex].HideButton();

        if(_itemIndex == _forestItems.Count - 1)
        {
            _searchIndex = 0;
        }
        else
        {
            _searchIndex = _itemIndex + 1;
        }

        while(_searchCurrentItem)
        {
            if(_searchIndex == _itemIndex)
            {
                _searchCurrentItem = false;
            }

            if(_forestItems[_searchIndex].CheckAvailability())
            {
                _forestItems[_searchIndex].ShowButton();
                _itemIndex = _searchIndex;
                _searchCurrentItem = false;
            }
            _searchIndex++;
            
            if(_searchIndex > _forestItems.Count - 1)
            {
                _searchIndex = 0;
            }
        }
    }
}
