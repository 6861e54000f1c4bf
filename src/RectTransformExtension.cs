using UnityEngine;

/// <summary>
/// Size and parenting of rect transforms.
/// </summary>
public static class RectTransformExtension
{
    public static float GetWidth(this RectTransform rectTransform)
    {
        return rectTransform.rect.width;
    }

    public static float GetHeight(this RectTransform rectTransform)
    {
        return rectTransform.rect.height;
    }

    public static void SetWidth(this RectTransform rectTransform, float width)
    {
        rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
    }

    public static void SetHeight(this RectTransform rectTransform, float height)
    {
        rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
    }

    /// <summary>
    /// Moves the child under the parent keeping its anchors and offsets, so it lays out in the
    /// parent as it did in the old one.
    /// </summary>
    public static void SetRectTransformParent(this RectTransform child, RectTransform parent)
    {
        child.SetParent(parent, false);
    }
}
