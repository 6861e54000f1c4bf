using PRIBEVAN;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Loads the diary: the diary pages whose rules say they are shown, by chapter, then in the
    /// pages' own order, then by index. Bookmark n opens the n-th chapter page.
    /// </summary>
    public class DiaryPageLoader : BookPageLoader
    {
        protected override void LoadAllValidPages()
        {
            _validPages = GameRules<MyChildRules>.GetAs<PageRule, DiaryBook>(true)
                .Where(page => page.ShouldBeShown())
                .OrderBy(page => page.Chapter)
                .ThenBy(page => page, Comparer<DiaryBook>.Create((a, b) => a.CompareTo(b)))
                .ThenBy(page => page.Index)
                .ToList<PageRule>();
        }

        protected override void LoadBookmarks()
        {
            BookmarkPages = ChapterBookmarks<DiaryChapter>(_validPages);
        }

        public override void LoadLeftPage(RectTransform parent)
        {
            _bookPageSpawner.SpawnLeftPage(nameof(DiaryBook), parent);
        }

        /// <summary>
        /// Maps bookmark n to the page index of the n-th page of the chapter type.
        /// </summary>
        public static Dictionary<int, int> ChapterBookmarks<TChapter>(List<PageRule> pages) where TChapter : PageRule
        {
            var bookmarks = new Dictionary<int, int>();
            for (int i = 0; i < pages.Count; i++)
            {
                if (pages[i] is TChapter)
                {
                    bookmarks.Add(bookmarks.Count, i);
                }
            }
            return bookmarks;
        }
    }
}
