// Stands in for the pull-to-refresh asset's UIRefreshControl: the pull and push events of a list; the drag gesture and spinner are not drawn.
using UnityEngine;
using UnityEngine.Events;

namespace PullToRefresh
{
    public class UIRefreshControl : MonoBehaviour
    {
        /// <summary>Fired when the list is pulled down past its top.</summary>
        public UnityEvent OnPullEvent = new UnityEvent();

        /// <summary>Fired when the list is pushed up past its bottom.</summary>
        public UnityEvent OnPushEvent = new UnityEvent();

        /// <summary>Ends the refresh spinner.</summary>
        public void EndRefreshing() { }

        /// <summary>Tells the control the list's content changed size.</summary>
        public void OnContentUpdated() { }
    }
}
