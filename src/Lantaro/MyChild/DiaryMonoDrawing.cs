/*
 * Defines a diary page that shows a single drawing item. After load, the item name is checked
 * against the Drawing and FindableDrawing types, and the page is shown only while the player
 * inventory holds that item. Two such pages are ordered by when their items were acquired. Against
 * any other page kind, and whenever a lookup during comparison fails, the order falls back to
 * Priority, and a failed lookup also logs an error.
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
    public class DiaryMonoDrawing : DiaryBook
    {
        [JsonProperty]
        public string DrawingItem { get; private set; }

        /// <summary>
        /// Pages of other kinds are ordered by this value alone, so this page ties with any other
        /// priority-2 page.
        /// </summary>
        public override int Priority => 2;

        public override int CompareTo(PageRule other)
        {
            var otherBook = other as DiaryMonoDrawing;
            if (otherBook == null)
            {
                // Expected sorting
                return Priority.CompareTo(other.Priority);
            }

            // Both names must be known GameItem rules before the inventory is asked about them.
            if (!GameRules<MyChildRules>.Contains<GameItem>(DrawingItem) || !GameRules<MyChildRules>.Contains<GameItem>(otherBook.DrawingItem))
            {
                Log.Error($"Unable to sort DiaryMonoDrawing with invalid drawing items. This: {Name}, {DrawingItem}. Other: {otherBook.Name}, {otherBook.DrawingItem}");
                return Priority.CompareTo(other.Priority);
            }

            var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
            // Both items must be held, since the acquisition data is read from the held inventory
            // entries.
            if (!playerInventory.HaveItem(DrawingItem) || !playerInventory.HaveItem(otherBook.DrawingItem))
            {
                Log.Error($"Unable to sort DiaryMonoDrawing since player inventory doesn't have both items. This: {Name}, {DrawingItem}. Other: {otherBook.Name}, {otherBook.DrawingItem}");
                return Priority.CompareTo(other.Priority);
            }

            var drawingItem = playerInventory.GetItem(DrawingItem);
            var otherDrawingItem = playerInventory.GetItem(otherBook.DrawingItem);

            // Only items that implement ISortableItem carry the day and order of acquisition used
            // below.
            var sortableItem = drawingItem as ISortableItem;
            var otherSortableItem = otherDrawingItem as ISortableItem;

            if (sortableItem == null || otherSortableItem == null)
            {
                Log.Error($"Unable to sort DiaryMonoDrawing with non-sortable items. This: {Name}, {DrawingItem}. Other: {otherBook.Name}, {otherBook.DrawingItem}");
                return Priority.CompareTo(other.Priority);
            }

            // Orders by day first, then by place within that day: day 3 as the 2nd item sorts
            // before day 3 as the 5th, and both sort before anything acquired on day 4.
            var dayCompare = sortableItem.DayAcquired.CompareTo(otherSortableItem.DayAcquired);
            if (dayCompare != 0)
            {
                return dayCompare;
            }

            return sortableItem.AcquiredNumberInDay.CompareTo(otherSortableItem.AcquiredNumberInDay);
        }

        public static DiaryMonoDrawing Create(string drawingItem)
        {
            return new DiaryMonoDrawing { DrawingItem = drawingItem };
        }

        protected override void OnPostProcess()
        {
            base.OnPostProcess();
			
            // Runs after base post-processing and stores whatever name the validator returns,
            // accepting either drawing type.
            DrawingItem = GetValidatedGameItemName(this, DrawingItem, new List<ItemType>{ItemType.Drawing, ItemType.FindableDrawing});
        }

		public override bool ShouldBeShown()
		{
			// Visibility follows the live PlayerInventory, so the page disappears again if the
			// drawing leaves it.
			return HasGameItemInInventory(DrawingItem, "PlayerInventory");
		}
    }
}
