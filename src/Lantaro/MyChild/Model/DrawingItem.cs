/*
 * Models a drawing the player holds, with a main image, a colour image and an isColored flag, each
 * image having an alternate that is used only when ChildIsKlaus() returns false and the alternate
 * is non-empty. DayAcquired and AcquiredNumberInDay hold the day it was obtained and its order
 * within that day. FillValues and DeepCopyValues set the images and acquisition data, and
 * initialisation turns null colour images into empty strings.
 */
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.Achievements;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public class DrawingItem : GameItem, ISortableItem
    {
        public sealed override ItemType ItemType { get => ItemType.Drawing; protected set => base.ItemType = value; }
        
        [JsonProperty]
        protected string AlternateResource { get; private set; }

        [JsonProperty]
        protected string ColorImage { get; private set; }

        [JsonProperty]
        protected string AlternateColorImage { get; private set; }

        /// <summary>
        /// Publicly settable, and copied by DeepCopyValues but not set by FillValues.
        /// </summary>
        [JsonProperty]
        public bool isColored { get; set; }

        public override string GetResource()
        {
            if (!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateResource))
            {
                return AlternateResource;
            }

            return Resource;
        }

        /// <summary>
        /// With ChildIsKlaus() false and AlternateColorImage empty, ColorImage is returned;
        /// OnInitialise makes both non-null, so the result is at least an empty string.
        /// </summary>
        public string GetColorImageResource()
        {
            if(!Singleton<Live2DManager>.Instance.ChildIsKlaus() && !string.IsNullOrEmpty(AlternateColorImage))
            {
                return AlternateColorImage;
            }

            return ColorImage;
        }

        public static void FillValues(ref DrawingItem item, string alternateResource,
            string colorImage, string alternateColorImage, int dayAcquired, int acquiredNumberInDay)
        {
            item.AlternateResource = alternateResource;
            item.ColorImage = colorImage;
            item.AlternateColorImage = alternateColorImage;
            item.DayAcquired = dayAcquired;
            item.AcquiredNumberInDay = acquiredNumberInDay;
        }

        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            var copy = copyValuesFrom as DrawingItem;
            
            this.AlternateResource = copy.AlternateResource;
            this.ColorImage = copy.ColorImage;
            this.AlternateColorImage = copy.AlternateColorImage;
            this.isColored = copy.isColored;
            this.DayAcquired = copy.DayAcquired;
            this.AcquiredNumberInDay = copy.AcquiredNumberInDay;
        }

        /// <summary>
        /// AlternateResource is not normalised here; GetResource handles null through
        /// IsNullOrEmpty.
        /// </summary>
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
