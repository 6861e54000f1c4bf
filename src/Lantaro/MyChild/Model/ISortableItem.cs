namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// An item ordered by when it was acquired: the day, then its number among that day's items.
	/// </summary>
	public interface ISortableItem
	{
		int DayAcquired { get; set; }
		int AcquiredNumberInDay { get; set; }
	}
}
