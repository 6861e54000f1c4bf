/*
 * Defines a priority-2 historical page with a top picture and a middle picture, a middle title and
 * a bottom text. Only the title and the text are localised. Comparison uses Priority alone, so the
 * page ties with every other priority-2 page.
 */
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel;

namespace Lantaro.MyChild
{
    public class HistoricalLayout2 : HistoricalBook
    {
        [JsonProperty]
        public string TopPicture { get; private set; }
        [JsonProperty]
        public string MiddlePicture { get; private set; }
        [JsonProperty]
        public string MiddleTitle { get; private set; }
        [JsonProperty]
        public string BottomText { get; private set; }

		public override int Priority => 2;

		public override int CompareTo(PageRule other)
		{
			return Priority.CompareTo(other.Priority);
		}

		public override List<LocaliseableText> GetTextsForLocalising()
        {
            var results = new List<LocaliseableText>();
            // The pictures are left out of localisation, and each text is keyed by its field name
            // together with the page Name.
            results.Add(LocaliseableText.Create("MiddleTitle", this.Name, this.MiddleTitle, 15 ));
            results.Add(LocaliseableText.Create("BottomText", this.Name, this.BottomText, 120 ));
            return results;
        }

        public static HistoricalLayout2 Create(string topPicture, string middlePicture, string middleTitle, string bottomText)
        {
            return new HistoricalLayout2 { TopPicture = topPicture, MiddlePicture = middlePicture, MiddleTitle = middleTitle, BottomText = bottomText };
        }
    }
}
