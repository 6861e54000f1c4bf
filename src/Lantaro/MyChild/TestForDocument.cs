/*
 * Turns an updated game item into one of two UnityEvents: for a DocumentItem,
 * OnDocumentSkipSearching fires when SkipSearching is set and OnDocumentDontSkipSearch otherwise,
 * while any other item fires nothing.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
    public class TestForDocument : ManagedBehaviour
    {
        public UnityEvent OnDocumentSkipSearching;
        public UnityEvent OnDocumentDontSkipSearch;

        public void UpatedGameitem(GameItem newItem)
        {
            var item = newItem as DocumentItem;
            if (item == null)
            {
                return;
            }

            if (!item.SkipSearching)
            {
                OnDocumentDontSkipSearch.Invoke();
                return;
            }

            OnDocumentSkipSearching.Invoke();
        }
    }
}
