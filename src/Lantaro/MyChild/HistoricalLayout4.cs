/*
 * Defines a priority-2 historical page with a top-right picture and a bottom-left picture, each
 * set opposite a title and text pair. Only the four text fields are offered for localisation. The
 * page compares by Priority alone and so ties with every other priority-2 page.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel;

namespace Lantaro.MyChild
{
    public class HistoricalLayout4 : HistoricalBook
    {
        [JsonProperty]
        public string TopRightPicture { get; private set; }
        [JsonProperty]
        public string BottomLeftPicture { get; private set; }
        [JsonProperty]
        public string TopLeftTitle { get; private set; }
        [JsonProperty]
        public string TopLeftText { get; private set; }
        [JsonProperty]
        public string BottomRightTitle { get; private set; }
        [JsonProperty]
        public string BottomRightText { get; private set; }

		public override int Priority => 2;

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		public override List<LocaliseableText> GetTextsForLocalising()
        {
            var results = new List<LocaliseableText>();
            // Entries are added top-left first, then bottom-right, with each title at 15 and each
            // text at 120. Every entry is keyed by its field name and the page Name.
            results.Add(LocaliseableText.Create("TopLeftTitle", this.Name, this.TopLeftTitle, 15 ));
            results.Add(LocaliseableText.Create("TopLeftText", this.Name, this.TopLeftText, 120 ));
            results.Add(LocaliseableText.Create("BottomRightTitle", this.Name, this.BottomRightTitle, 15 ));
            results.Add(LocaliseableText.Create("BottomRightText", this.Name, this.BottomRightText, 120 ));
            return results;
        }

        public static HistoricalLayout4 Create(string topRightPicture, string bottomLeftPicture, string topLeftTitle, string topLeftText, string bottomRightTitle, string bottomRightText)
        {
            // Each argument fills the property of the same position, so the two title/text pairs
            // must be passed in top-left, bottom-right order.
            return new HistoricalLayout4 { TopRightPicture = topRightPicture, BottomLeftPicture = bottomLeftPicture, TopLeftTitle = topLeftTitle, TopLeftText = topLeftText, BottomRightTitle = bottomRightTitle, BottomRightText = bottomRightText };
        }
    }
}
