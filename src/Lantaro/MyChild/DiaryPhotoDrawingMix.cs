/*
 * Defines a diary page that combines two photo items with one drawing item. All three names are
 * validated after load, and the page's visibility depends on the player inventory. Unlike the
 * single-drawing page, it is ordered against every page only by its Priority of 2.
 */
using Lantaro.MyChild.Model;
using DialogueModel.TextFiles;
using System.Collections.Generic;
using Newtonsoft.Json;
using DialogueModel;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class DiaryPhotoDrawingMix : DiaryBook
    {
        [JsonProperty]
        public string PhotoItem1 { get; private set; }
        [JsonProperty]
        public string PhotoItem2 { get; private set; }
        [JsonProperty]
        public string DrawingItem1 { get; private set; }

        public override int Priority => 2;

        public override int CompareTo(PageRule other)
        {
            // Even two mixed pages compare only by Priority, so they always tie.
            return Priority.CompareTo(other.Priority);
        }

        public static DiaryPhotoDrawingMix Create(string photoItem1, string photoItem2, string drawingItem1)
        {
            return new DiaryPhotoDrawingMix { PhotoItem1 = photoItem1, PhotoItem2 = photoItem2, DrawingItem1 = drawingItem1 };
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
			
            PhotoItem1 = GetValidatedGameItemName(this, PhotoItem1, new List<ItemType>{ItemType.Photo});
            PhotoItem2 = GetValidatedGameItemName(this, PhotoItem2, new List<ItemType>{ItemType.Photo});
            // The drawing slot accepts both drawing types, while the photo slots accept only
            // Photo.
            DrawingItem1 = GetValidatedGameItemName(this, DrawingItem1, new List<ItemType>{ItemType.FindableDrawing, ItemType.Drawing});
        }

		public override bool ShouldBeShown()
		{
			// The page is shown once any one of the three items is in PlayerInventory, and the
			// check stops at the first item found.
			return HasGameItemInInventory(PhotoItem1, "PlayerInventory") || HasGameItemInInventory(PhotoItem2, "PlayerInventory") || HasGameItemInInventory(DrawingItem1, "PlayerInventory");
		}
    }
}
