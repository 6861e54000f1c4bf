/*
 * Defines a priority-2 historical page with a picture on the left and a title and text on the
 * right. Only the title and the text are localised, and the page ties in comparison with every
 * other priority-2 page.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel;

namespace Lantaro.MyChild
{
    public class HistoricalLayout3 : HistoricalBook
    {
        [JsonProperty]
        public string LeftPicture { get; private set; }
        [JsonProperty]
        public string RightTitle { get; private set; }
        [JsonProperty]
        public string RightText { get; private set; }

		public override int Priority => 2;

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		public override List<LocaliseableText> GetTextsForLocalising()
        {
            var results = new List<LocaliseableText>();
            // The title gets 15 and the text 120, and each is keyed by its field name and the page
            // Name.
            results.Add(LocaliseableText.Create("RightTitle", this.Name, this.RightTitle, 15 ));
            results.Add(LocaliseableText.Create("RightText", this.Name, this.RightText, 120 ));
            return results;
        }

        public static HistoricalLayout3 Create(string leftPicture, string rightTitle, string rightText)
        {
            return new HistoricalLayout3 { LeftPicture = leftPicture, RightTitle = rightTitle, RightText = rightText };
        }
    }
}
