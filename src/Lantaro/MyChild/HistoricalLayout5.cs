/*
 * Defines a priority-2 historical page with only a title and a text and no pictures. Both fields
 * are offered for localisation, and the page ties in comparison with every other priority-2 page.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel;

namespace Lantaro.MyChild
{
    public class HistoricalLayout5 : HistoricalBook
    {
        [JsonProperty]
        public string Title { get; private set; }
        [JsonProperty]
        public string Text { get; private set; }

		public override int Priority => 2;

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		public override List<LocaliseableText> GetTextsForLocalising()
        {
            var results = new List<LocaliseableText>();
            // Passes 15 for the title and 120 for the text, the same values the other layouts use.
            results.Add(LocaliseableText.Create("Title", this.Name, this.Title, 15 ));
            results.Add(LocaliseableText.Create("Text", this.Name, this.Text, 120 ));
            return results;
        }

        public static HistoricalLayout5 Create(string title, string text)
        {
            return new HistoricalLayout5 { Title = title, Text = text };
        }
    }
}
