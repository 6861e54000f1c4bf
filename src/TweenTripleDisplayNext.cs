/*
 * Advances a three-slot item carousel by one position using a spare utility item. The left item
 * leaves past the left slot, the middle item moves left and takes the left item's size, and the
 * right item moves to the middle and takes the middle item's size. The utility item starts one
 * slot spacing beyond the right slot, showing the inventory item at itemOffset, and slides into
 * the right slot. When the sequence is killed, every position and size is restored, the middle
 * image is shown again and the callback runs.
 */
using System;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild.Inventory;
using UnityEngine;
using UnityEngine.UI;

public class TweenTripleDisplayNext : AbstractTween
{
    /// <summary>
    /// The tween for the other direction. RunTween calls ForceKill on it before this tween starts.
    /// </summary>
    public TweenTripleDisplayNext oppositeDirectionTween;
    public ItemInventoryDisplay inventoryDisplay;
    public float duration;
    public int itemOffset;
    public RectTransform placeholderLeft;
    public RectTransform placeholderMiddle;
    public RectTransform placeholderRight;

    public RectTransform leftItem;
    public RectTransform middleItem;
    public RectTransform rightItem;
    public RectTransform utilityItem;
    public Image middleImage;

    private Vector3 _storedLeftItemPos;
    private Vector3 _storedMiddleItemPos;
    private Vector3 _storedRightItemPos;
    private Vector3 _storedUtilityItemPos;
    private Vector2 _storedMiddleItemSize;
    private Vector2 _storedRightItemSize;

    protected override void OnAwake()
    {
        base.OnAwake();
    }

    protected override void StoreTweenObjectValues()
    {
        _storedLeftItemPos = leftItem.transform.position;
        _storedMiddleItemPos = middleItem.transform.position;
        _storedRightItemPos = rightItem.transform.position;
        _storedUtilityItemPos = utilityItem.transform.position;
        _storedMiddleItemSize = middleItem.sizeDelta;
        _storedRightItemSize = rightItem.sizeDelta;
    }

    public override void PrepareTween()
    {
        StoreTweenObjectValues();
    }

    protected override void ResetTweenObjectValues()
    {
        leftItem.transform.position = _storedLeftItemPos;
        middleItem.transform.position = _storedMiddleItemPos;
        rightItem.transform.position = _storedRightItemPos;
        utilityItem.transform.position = _storedUtilityItemPos;
        middleItem.sizeDelta = _storedMiddleItemSize;
        rightItem.sizeDelta = _storedRightItemSize;
    }

    public override void RunTween(Action tweenFinishedCallback)
    {
        // Both tweens receive ForceKill before PrepareTween captures the positions and sizes that
        // the OnKill reset later restores.
        ForceKill();
        if (oppositeDirectionTween != null)
        {
            oppositeDirectionTween.ForceKill();
        }

        PrepareTween();
        // Mirrors the middle slot across the left slot. With the middle at x 0 and the left at x
        // −100, the left item goes to −200.
        var leftOut = leftItem.DOMove(new Vector3((placeholderLeft.position.x +
                                                        (placeholderLeft.position.x -
                                                         placeholderMiddle.position.x)),
                        placeholderLeft.position.y, placeholderLeft.position.z), duration)
                    .SetEase(Ease.Linear);

        var middleToLeft = middleItem.DOMove(placeholderLeft.position, duration).SetEase(Ease.Linear);
        // End sizes are read when each tween is created. The middle item targets the left item's
        // size, and the right item targets the middle item's size as it is before any tween has
        // run.
        var middleToLeftSize = DOTween.To(() => middleItem.sizeDelta, (value) => middleItem.sizeDelta = value, leftItem.sizeDelta, duration)
                                       .SetEase(Ease.Linear);

        // Hidden for the duration of the animation and shown again in OnKill.
        if (middleImage != null)
            middleImage.enabled = false;

        var rightToMiddle = rightItem.DOMove(placeholderMiddle.position, duration).SetEase(Ease.Linear);
        var rightToMiddleSize = DOTween.To(() => rightItem.sizeDelta, (value) => rightItem.sizeDelta = value, middleItem.sizeDelta, duration)
                                       .SetEase(Ease.Linear);

        // Mirrors the middle slot across the right slot. With the middle at x 0 and the right at x
        // 100, the utility item starts at 200.
        Vector3 utilityStartPos = new Vector3((placeholderRight.position.x -
                                                (placeholderMiddle.position.x - placeholderRight.position.x)),
                        placeholderRight.position.y, placeholderRight.position.z);

        utilityItem.position = utilityStartPos;

        var itemDisplay = utilityItem.GetComponentInChildren<ItemDisplay>();
        // Without an ItemDisplay under the utility item, no item is assigned and no sequence is
        // built.
        if (itemDisplay == null)
        {
            Log.Error("Tween", $"Unable to get ItemDisplay for utility item {utilityItem}", this);
            return;
        }

        itemDisplay.GameItem = inventoryDisplay.GetItemAtIndexOffset(this.itemOffset);

        // Relative move by middle minus right on x. In the example above this is −100, which
        // brings the utility item from 200 to 100, the right slot.
        var utilityToRight = utilityItem.DOMoveX(placeholderMiddle.position.x - placeholderRight.position.x, duration).SetEase(Ease.Linear).SetRelative(true);

        _fullSequence = DOTween.Sequence();
        // All six tweens are joined into a single step, so every item moves and resizes together
        // over duration.
        _fullSequence.Append(rightToMiddle).Join(rightToMiddleSize).Join(middleToLeft).Join(middleToLeftSize).Join(leftOut).Join(utilityToRight).OnKill(() =>
        {
            ResetTweenObjectValues();
            if (middleImage != null)
                middleImage.enabled = true;
            tweenFinishedCallback();
            _fullSequence = null;
        });
    }

    /// <summary>
    /// Runs the base reset first. If the sequence is still playing, Complete jumps it to its end;
    /// with DOTween's default auto-kill this kills the sequence, so its OnKill reset and callback
    /// run.
    /// </summary>
    public override void ResetTween()
    {
        base.ResetTween();
        if (_fullSequence != null && _fullSequence.IsPlaying())
        {
            _fullSequence.Complete();
        }
    }
}
