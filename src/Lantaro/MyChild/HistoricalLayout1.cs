/*
 * Defines a priority-2 historical page with a top picture and a bottom-right picture, plus a title
 * and text on the left. Only the title and the text are offered for localisation, and comparison
 * uses Priority alone, so it ties with every other priority-2 page.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel;

namespace Lantaro.MyChild
{
    public class HistoricalLayout1 : HistoricalBook
    {
        [JsonProperty]
        public string TopPicture { get; private set; }
        [JsonProperty]
        public string BottomRigthPicture { get; private set; }
        [JsonProperty]
        public string LeftTitle { get; private set; }
        [JsonProperty]
        public string LeftText { get; private set; }
        
		public override int Priority => 2;

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		public override List<LocaliseableText> GetTextsForLocalising()
        {
            var results = new List<LocaliseableText>();
            // Titles get 15 and texts 120, the same pair the other layouts pass for their titles
            // and texts.
            results.Add(LocaliseableText.Create("LeftTitle", this.Name, this.LeftTitle, 15 ));
            results.Add(LocaliseableText.Create("LeftText", this.Name, this.LeftText, 120 ));
            return results;
        }

        public static HistoricalLayout1 Create(string topPicture, string bottomRightPicture, string leftTitle, string leftText)
        {
            // The bottomRightPicture argument goes into the property spelled BottomRigthPicture,
            // and that spelling is also its JSON key.
            return new HistoricalLayout1 { TopPicture = topPicture, BottomRigthPicture = bottomRightPicture, LeftTitle = leftTitle, LeftText = leftText };
        }
    }
}
