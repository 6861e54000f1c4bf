/*
 * Holds the page index for a book UI. Run restores the index saved in a global property and clears
 * an unread flag. It then has the page loader build its pages, raises OnBookOpened and loads the
 * current page onto the turner's next right page. LoadNextPage and LoadPreviousPage step the index
 * within 0..TotalPageCount-1, persist it when a property is named, and reload that page.
 * BookAutoFlip sets and clears the two coroutine fields so that animated flips do not overlap, and
 * OnDisable resets them.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class Book : ManagedBehaviour, IRun
    {
        public int Index { get; set; }
        /// <summary>
        /// Records the index a bookmark jump started from; Run sets it to -1, meaning no jump.
        /// </summary>
        public int SkippedFromIndex { get; set; }
        public int TotalPageCount => _PageLoader.TotalPageCount;

        [SerializeField] private BookPageLoader _PageLoader;
        [SerializeField] private BookPageTurner _pageTurner;

        public Coroutine AutoFlipCoroutine;
        public Coroutine FlippingCoroutine;
        
        [GlobalProperty(typeof(int)), SerializeField] private string _saveIndexToProperty;
        [GlobalProperty(typeof(bool)), SerializeField] private string _unreadProperty;
        
        public UnityEvent OnBookOpened;
        
        public void Run()
        {
            Index          = 0;
            // Returns 0 when no save property is named, and otherwise passes 0 as the default to
            // GlobalProperties.Get.
            Index          = TryGetIndexFromProperty();
            // Clears the unread flag only when the property is named and already present in
            // GlobalProperties.
            if (!string.IsNullOrEmpty(_unreadProperty) &&
                GlobalProperties.Contains(_unreadProperty))
            {
                GlobalProperties.Set(_unreadProperty, false);
            }
            SkippedFromIndex = -1;
            // Returning here skips OnBookOpened and the tutorial prompt as well as page loading.
            if (_PageLoader == null)
            {
                Log.Warn(nameof(Book), $"No pageloader found, unable to load pages for book {gameObject.name}");
                return;
            }

            _PageLoader.LoadBook();
            
            OnBookOpened?.Invoke();
            
            if (_pageTurner != null)
            {
                _PageLoader.LoadPage(Index, _pageTurner.RightNext.rectTransform, true);
            }

            ShowTutorialNotification();
        }

        private void ShowTutorialNotification()
        {
            var activity = GameRules<MyChildRules>.Get<Activity>("OpenPhotoAlbum", true);
            activity?.TryPromptTutorialIfAny();
        }

        public void LoadNextPage()
        {
            if (!CanLoadNextPage()) return;
            Index++;
            SaveIndexToProperty();
            _PageLoader.LoadPage(Index, _pageTurner.RightNext.rectTransform, true);
        }

        /// <summary>
        /// With 5 pages the valid indices are 0..4, so stepping forward is allowed only while Index
        /// &lt; 4.
        /// </summary>
        public bool CanLoadNextPage() => Index < TotalPageCount - 1;

        public void LoadPreviousPage()
        {
            if (!CanLoadPreviousPage()) return;
            Index--;
            SaveIndexToProperty();
            _PageLoader.LoadPage(Index, _pageTurner.RightNext.rectTransform, true);
        }

        public bool CanLoadPreviousPage() => Index > 0;

        private int TryGetIndexFromProperty()
        {
            if (string.IsNullOrEmpty(_saveIndexToProperty)) return 0;
            return GlobalProperties.Get(_saveIndexToProperty, 0);
        }

        private void SaveIndexToProperty()
        {
            if (string.IsNullOrEmpty(_saveIndexToProperty)) return;
            GlobalProperties.Set(_saveIndexToProperty, Index);
        }
        
        private void OnDisable()
        {
            AutoFlipCoroutine = null;
            FlippingCoroutine = null;
        }
    }
}
