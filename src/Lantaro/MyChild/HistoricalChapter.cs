/*
 * Defines a chapter title page. It compares with every page only by its Priority of 1, so under
 * this comparison it sorts before the priority-2 layout pages.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel;

namespace Lantaro.MyChild
{
    public class HistoricalChapter : HistoricalBook
    {
        [JsonProperty]
        public string ChapterTitle { get; private set; }

		public override int Priority => 1;

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		public override List<LocaliseableText> GetTextsForLocalising()
		{
			var results = new List<LocaliseableText>();
			// Exposes the title for localisation under the key ChapterTitle and the page's Name,
			// with 20 passed to Create as given.
			results.Add(LocaliseableText.Create("ChapterTitle", this.Name, this.ChapterTitle, 20 ));
			return results;
		}

		public static HistoricalChapter Create(string chapterTitle)
        {
            return new HistoricalChapter { ChapterTitle = chapterTitle };
        }
    }
}
