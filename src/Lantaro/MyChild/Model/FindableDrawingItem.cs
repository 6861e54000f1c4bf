/*
 * Models a drawing found in the world, holding a colour image with an alternate, a DialogueOnFound
 * string, and the day and within-day order of acquisition. GetUpCloseImageResource returns
 * AlternateColorImage only when ChildIsKlaus() returns false and that image is non-empty,
 * otherwise ColorImage. Initialisation turns null images into empty strings, while DialogueOnFound
 * is left as loaded.
 */
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public class FindableDrawingItem : GameItem, ISortableItem
    {
        public sealed override ItemType ItemType { get => ItemType.FindableDrawing; protected set => base.ItemType = value; }
        
        [JsonProperty]
        protected string ColorImage { get; private set; }

        [JsonProperty]
        protected string AlternateColorImage { get; private set; }

        [JsonProperty]
        public string DialogueOnFound { get; private set; }
        
        /// <summary>
        /// Returns one of the colour images, not Resource; the result is an empty string if no
        /// colour image was configured.
        /// </summary>
        public string GetUpCloseImageResource()
        {
            if(!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateColorImage))
            {
                return AlternateColorImage;
            }

            return  ColorImage;
        }
        
        /// <summary>
        /// Sets the found-drawing data and the acquisition day and order; base fields such as
        /// Resource are left untouched.
        /// </summary>
        public static void FillValues(ref FindableDrawingItem item,
            string colorImage, string alternateColorImage, string dialogueOnFound, int dayAcquired, int acquiredNumberInDay)
        {
            item.ColorImage = colorImage;
            item.AlternateColorImage = alternateColorImage;
            item.DialogueOnFound = dialogueOnFound;
            item.DayAcquired = dayAcquired;
            item.AcquiredNumberInDay = acquiredNumberInDay;
        }

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            var copy = copyValuesFrom as FindableDrawingItem;
            
            this.ColorImage = copy.ColorImage;
            this.AlternateColorImage = copy.AlternateColorImage;
            this.DialogueOnFound = copy.DialogueOnFound;
            this.DayAcquired = copy.DayAcquired;
            this.AcquiredNumberInDay = copy.AcquiredNumberInDay;
        }

        protected override void OnInitialise()
        {
            base.OnInitialise();

            if (ColorImage == null)
            {
                ColorImage = string.Empty;
            }
            
            if(AlternateColorImage == null)
            {
                AlternateColorImage = string.Empty;
            }
        }

        public int DayAcquired { get; set; }
        public int AcquiredNumberInDay { get; set; }
    }
}
