/*
 * Abstract base that turns a book's rules into displayable pages, with subclasses filling
 * _validPages and BookmarkPages. LoadBook runs page loading, then bookmark loading, then
 * bookmark-button setup, because the buttons read BookmarkPages. LoadPage checks the index, can
 * clear the target container through the turner, and hands the page rule to the spawner.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild {
    public abstract class BookPageLoader : ManagedBehaviour {
        [SerializeField] protected BookPageSpawner _bookPageSpawner;
        [SerializeField] protected BookPageTurner  _bookPageTurner;

        /// <summary>
        /// Maps a bookmark button's position in BookmarkButtons to the page its BookAutoFlip jumps
        /// to.
        /// </summary>
        public Dictionary<int, int> BookmarkPages { get; protected set; }

        public List<Button> BookmarkButtons = new List<Button>();

        protected List<PageRule> _validPages = new List<PageRule>();

        protected override void OnAwake()
        {
            base.OnAwake();
            if (_bookPageSpawner == null)
            {
                _bookPageSpawner = GetComponentInChildren<BookPageSpawner>();
            }

            if (_bookPageTurner == null)
            {
                _bookPageTurner = GetComponentInChildren<BookPageTurner>();
            }
        }

        public void LoadBook()
        {
            LoadAllValidPages();
            LoadBookmarks();
            UpdateBookmarks();
        }

        protected abstract void LoadAllValidPages();

        /// <summary>
        /// A button with no entry is disabled. If only keys 0 and 2 exist, button 1 is greyed out,
        /// while buttons 0 and 2 become interactive and get their target pages.
        /// </summary>
        protected virtual void UpdateBookmarks() {
            for(var i = 0; i < BookmarkButtons.Count; i++) {
                if (!BookmarkPages.ContainsKey(i)) {
                    BookmarkButtons[i].interactable = false;
                    continue;
                }
                BookmarkButtons[i].interactable = true;
                var autoFlip = BookmarkButtons[i].GetComponent<BookAutoFlip>();
                if (autoFlip == null) {
                    Log.Error($"Was unable to find BookAutoFlip component on button {BookmarkButtons[i].gameObject.name}", BookmarkButtons[i].gameObject);
                    continue;
                }
                autoFlip.PageToFlipTo = BookmarkPages[i];
            }
        }

        protected abstract void LoadBookmarks();

        public virtual int TotalPageCount {
            get {
                // An empty list triggers a reload, so the count works before LoadBook. If no page
                // is valid, every read reloads and then returns 0.
                if (_validPages.Count == 0) {
                    LoadAllValidPages();
                }
                return _validPages.Count;
            }
        }

        public virtual void LoadPage(int index, RectTransform parent, bool instant = false) {
            // Clearing runs before the index check, so an out-of-range index still empties the
            // container.
            if (instant && _bookPageTurner != null) _bookPageTurner.DestroyChildrenPopulaters(parent.gameObject);

            if (_validPages.Count == 0) {
                LoadAllValidPages();
            }
            if (index < 0 || index >= _validPages.Count) {
                Log.Error($"Unable to load page at index {index} with {_validPages.Count} pages loaded");
                return;
            }
            
            if (_bookPageSpawner == null)
            {
                Log.Error($"Unable to spawn page {_validPages[index].Name} since there is no BookPageSpawner");
                return;
            }

            _bookPageSpawner.SpawnPage(_validPages[index], parent);
        }

        public abstract void LoadLeftPage(RectTransform parent);
    }
}
