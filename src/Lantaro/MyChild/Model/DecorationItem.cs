/*
 * Models a decoration item whose extra data is the list of locations where it can be placed, kept
 * non-null by initialisation.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public class DecorationItem : GameItem
    {
        public sealed override ItemType ItemType { get => ItemType.Decoration; protected set => base.ItemType = value; }
        [JsonProperty] public List<string> CanPlaceAtLocations { get; private set; }

        public static void FillValues(ref DecorationItem item, List<string> canPlaceAtLocations)
        {
            item.CanPlaceAtLocations = canPlaceAtLocations;
        }
        
        protected override void DeepCopyValues(GameItem copyValuesFrom)
        {
            base.DeepCopyValues(copyValuesFrom);

            // The location list is shared by reference with the source item, not duplicated.
            var decorationItemCopy = copyValuesFrom as DecorationItem;
            this.CanPlaceAtLocations = decorationItemCopy.CanPlaceAtLocations;
        }
        
        protected override void OnInitialise()
        {
            base.OnInitialise();

            if (CanPlaceAtLocations == null)
            {
                CanPlaceAtLocations = new List<string>();
            }
        }
    }
}
