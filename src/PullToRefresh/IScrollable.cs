namespace PullToRefresh
{
    //Interface used by the "scroll" views to indicate to the ScrollableViewHandler 
    //whether or not a drag is happening.
    public interface IScrollable
    {
        /// <summary>
        /// There is no change event, so the handler must read this flag whenever it needs it.
        /// </summary>
        bool Dragging { get; }
    }
}
