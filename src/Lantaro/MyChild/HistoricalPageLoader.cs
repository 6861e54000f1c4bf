using PRIBEVAN;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Loads the historical book: the unlocked historical pages, by category, then in the pages'
    /// own order, then by index. Bookmark n opens the n-th chapter page.
    /// </summary>
    public class HistoricalPageLoader : BookPageLoader
    {
        protected override void LoadAllValidPages()
        {
            _validPages = GameRules<MyChildRules>.GetAs<PageRule, HistoricalBook>(true)
                .Where(page => page.IsUnlocked)
                .OrderBy(page => page.Category)
                .ThenBy(page => page, Comparer<HistoricalBook>.Create((a, b) => a.CompareTo(b)))
                .ThenBy(page => page.Index)
                .ToList<PageRule>();
        }

        protected override void LoadBookmarks()
        {
            BookmarkPages = DiaryPageLoader.ChapterBookmarks<HistoricalChapter>(_validPages);
        }

        public override void LoadLeftPage(RectTransform parent)
        {
            _bookPageSpawner.SpawnLeftPage(nameof(HistoricalBook), parent);
        }
    }
}
