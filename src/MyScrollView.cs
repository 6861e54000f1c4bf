/*
 * A ScrollRect that tracks whether the user is dragging and copies its vertical normalized
 * position and content height into public fields each frame. It also offers jumps to the top, the
 * bottom or a stored height, and ScrollToPosition(ScrollPosition) dispatches an enum value to one
 * of those jumps. Normalized y runs from 1 at the top to 0 at the bottom.
 */
using PullToRefresh;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MyScrollView : ScrollRect, IScrollable
{
    /// <summary>
    /// Set in OnBeginDrag and cleared in OnEndDrag, so it is true only between the two drag
    /// callbacks.
    /// </summary>
    private bool _Dragging;

    private ScrollPosition _onStartScrollPosition;

    [SerializeField]
    public float DisplayNormalizedPosition;
    public float ContentHeight;

    /// <summary>
    /// Never written by this class; ScrollToStored reads it as a target height.
    /// </summary>
    public float _previousHeight;

    public bool Dragging { get { return _Dragging; } }

    public enum ScrollPosition
    {
        Nothing,
        ScrollToTop,
        ScrollToBottom,
        ScrollToStored
    }

    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        _Dragging = true;
    }

    public override void OnEndDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        _Dragging = false;
    }

    [ContextMenu("ScrollToTop")]
    public void ScrollToTop()
    {
        this.normalizedPosition = new Vector2(0, 1);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Clears the pending start position, so a later enable begins with Nothing.
        _onStartScrollPosition = ScrollPosition.Nothing;
    }

    private void Update()
    {
        // Refreshed every frame; both fields are serialized, so they show current values in the
        // Inspector.
        DisplayNormalizedPosition = this.normalizedPosition.y;
        ContentHeight = content.GetHeight();
    }

    public void ScrollToPosition(ScrollPosition scrollPosition)
    {
        switch (scrollPosition)
        {
            case MyScrollView.ScrollPosition.Nothing:
                break;
            case MyScrollView.ScrollPosition.ScrollToTop:
                ScrollToTop();
                break;
            case MyScrollView.ScrollPosition.ScrollToBottom:
                ScrollToBottom();
                break;
            case MyScrollView.ScrollPosition.ScrollToStored:
                ScrollToStored();
                break;
            default:
                break;
        }
    }

    public void ScrollToStored()
    {
        var myRect = GetComponent<RectTransform>();
        
        //Vi vil bla 30pixels ekstra hvis vi skal laste inn fler grupper.
        var previousPosition = _previousHeight + 30;
        
        var scrollHeight = myRect.GetHeight();
        var contentHeight = content.GetHeight();

        // Example: _previousHeight 500 gives a target of 530; with a viewport of 400 and content
        // of 1400 this is (530-400)/(1400-400) = 0.13, which puts the viewport's top edge 530
        // above the content's bottom.
        var normalizedPosition = (previousPosition - scrollHeight) / (contentHeight - scrollHeight);

        this.normalizedPosition = new Vector2(0, normalizedPosition);
    }

    [ContextMenu("ScrollToBottom")]
    public void ScrollToBottom()
    {
        this.normalizedPosition = new Vector2(0, 0);
    }

    System.Collections.IEnumerator ScrollToPosition()
    {
        // Waits for the end of the frame and rebuilds the canvases so the layout sizes are current
        // before the position is set; the second rebuild applies the new position at once.
        yield return new WaitForEndOfFrame();

        Canvas.ForceUpdateCanvases();
        switch (_onStartScrollPosition)
        {
            case ScrollPosition.Nothing:
                break;
            case ScrollPosition.ScrollToTop:
                this.normalizedPosition = new Vector2(0, 1);
                break;
            case ScrollPosition.ScrollToBottom:
                this.normalizedPosition = new Vector2(0, 0);
                break;
            default:
                break;
        }
        Canvas.ForceUpdateCanvases();
    }
}
