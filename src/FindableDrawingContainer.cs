/*
 * On awake, moves the up-close view three levels up the hierarchy and stretches it to fill its new
 * parent; DestroySelf removes both objects.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class FindableDrawingContainer : ManagedBehaviour
{	
    public RectTransform UpCloseContainer;

    protected override void OnAwake()
    {
        base.OnAwake();
        // Requires at least three ancestors above this object.
        UpCloseContainer.SetParent(transform.parent.parent.parent);
        UpCloseContainer.localPosition = new Vector3(0, 0, UpCloseContainer.localPosition.z);
        var rect = UpCloseContainer.GetComponent<RectTransform>();
        rect.anchorMin = new Vector2(0,0);
        rect.anchorMax = new Vector2(1,1);
        rect.pivot = new Vector2(.5f,.5f);
        // Together with offsetMin this insets the left and right edges by 25 units each.
        rect.offsetMax = new Vector2(-25, 0);
        rect.offsetMin = new Vector2(25, 0);
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
        Destroy(UpCloseContainer.gameObject);
    }
}
