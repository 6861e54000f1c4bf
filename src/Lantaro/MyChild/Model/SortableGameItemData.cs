using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// Serialised data for Item Purchase, for Sorting and General Information. Can be extended when needed.
    /// </summary>
    public struct SortableGameItemData : ISortableItem
    {
        /// <summary>
        /// Day on which the item was acquired, the first sort key.
        /// </summary>
        [JsonProperty]
        public int DayAcquired { get; set; }

        /// <summary>
        /// Order within the same day, which breaks ties between items acquired on one day.
        /// </summary>
        [JsonProperty]
        public int AcquiredNumberInDay { get; set; }

        public SortableGameItemData(int dayAcquired, int acquiredNumberInDay) : this()
        {
            DayAcquired = dayAcquired;
            AcquiredNumberInDay = acquiredNumberInDay;
        }
    }
}
