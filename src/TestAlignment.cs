/*
 * Context-menu helper that shifts contentPanel vertically, using target's offset from the panel in
 * the scroll view's local space.
 */
using UnityEngine;

public class TestAlignment : MonoBehaviour {

    public MyScrollView scrollView;
    public RectTransform contentPanel;
    public RectTransform target;
    
    [ContextMenu("Snap")]
    public void Snap()
    {
        // Forces a canvas layout update so the positions read next are current.
        Canvas.ForceUpdateCanvases();
        float snapPosition = (scrollView.transform.InverseTransformPoint(contentPanel.position) - scrollView.transform.InverseTransformPoint(target.position)).y;
        contentPanel.anchoredPosition = new Vector2(contentPanel.anchoredPosition.x, snapPosition);
    }
}
