/*
 * Pages an inventory's items through a fixed set of slots, one page of DisplayCount items at a
 * time, tracking the current page alongside the base class's Index. Next and Previous move the
 * page, recompute Index as (page - 1) × DisplayCount and redraw; the button logic hides both
 * buttons when every item fits on one page.
 */
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild.Inventory
{
 public class ItemGroupInventoryDisplay : ItemInventoryDisplay
 {
  int _currentPage = 1;
  
  [SerializeField] int _maxPages;
  
  protected override void OnGameLoaded()
  {
   base.OnGameLoaded();
   
   // Keeps at least one page so the wrap in NextInternal and PreviousInternal lands on a valid
   // page number.
   _maxPages = Mathf.Max(_maxPages,1);

   if (!_loopDisplay && _currentPage * DisplayCount > ItemCount &&  _nextButton != null)
   {
    _nextButton.enabled = false;
   }
   
   if (!_loopDisplay && _currentPage - 1 <= 0 && _previousButton != null)
   {
    _previousButton.enabled = false;
   }
  }

  protected override void UpdateButtonDisplayInternal()
  {
   // When every item fits in the slots, both buttons are hidden and a paged view is put back on
   // page 1.
   if (ItemCount <= _itemDisplayList.Count)
   {
    if (_nextButton != null && _previousButton != null)
    {
     ButtonNextState = false;
     ButtonPreviousState = false;
    }
    
    if (_currentPage > 1)
    {
     ResetIndex();
     UpdateDisplay();
    }
    
    return;
   }

   if (_loopDisplay)
   {
    if (_nextButton != null && _previousButton != null)
    {
     ButtonNextState = true;
     ButtonPreviousState = true;
    }
   }
   else
   {
    if (_nextButton != null && _previousButton != null)
    {
     ButtonNextState = true;
     ButtonPreviousState = true;
    }
   }
  }

  protected override int NumItemsToDisplay
  {
   get
   {
    return _itemDisplayList.Count;
   }
  }

  protected override void NextInternal()
  { 
   if (_previousButton != null) _previousButton.enabled = true;
   
   if (_currentPage == _maxPages)
   {
    _currentPage = 1;
   }
   else
   {
    _currentPage ++;
   }
   
   // Page 3 with 4 slots gives Index 8.
   Index = (_currentPage - 1) * DisplayCount;
   
   // Without looping, reaching or passing the last item turns off the Next button component;
   // ButtonNextState instead toggles its GameObject. With 4 slots and 10 items, page 3 gives 12 ≥
   // 10.
   if (!_loopDisplay && _currentPage * DisplayCount >= ItemCount &&  _nextButton != null)
   {
    _nextButton.enabled = false;
   }

   if (Index >= ItemCount && _loopDisplay)
   {
    Index = 0;
    _currentPage = 1;
   }
   
   
   UpdateDisplayInternal();
  }

  protected override void PreviousInternal()
  {
   if (_nextButton != null) _nextButton.enabled = true;
   
   if (_currentPage == 1)
   {
    _currentPage = _maxPages;
   }
   else
   {
    _currentPage --;
   }
   
   Index = (_currentPage - 1) * DisplayCount;

   if (!_loopDisplay && _currentPage-1 <= 0 && _previousButton != null)
   {
    _previousButton.enabled = false;
   }
   
   // Steps back from a wrapped page that lies past the items: with 5 max pages, 4 slots and 10
   // items, page 5 (Index 16) and page 4 (Index 12) are skipped, stopping at page 3 (Index 8).
   while (Index >= ItemCount && _currentPage > 1)
   {
    _currentPage --;
    Index = (_currentPage - 1) * DisplayCount;
   }

   UpdateDisplayInternal();
  }

  protected override void ResetIndexInternal()
  {
   Index = 0;
   _currentPage = 1;
  }
 }
}
