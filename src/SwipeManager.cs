/*
 * Turns a quick press and release of mouse button 0, or of a touch, into swipe events. It only
 * does this after StartSwipeListener sets the activation flag, and stops when StopSwipeListener
 * clears it. Update records the press point and time, then on release records the end point and
 * time and calls CheckSwipe. CheckSwipe drops gestures slower than the time threshold, then tests
 * horizontal and vertical travel separately against the distance threshold, so a diagonal swipe
 * can fire both a horizontal and a vertical event. Only the upward event carries a value, the
 * vertical distance.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Lantaro.MyChild;

public class SwipeManager : MonoBehaviour {

    public UnityEvent OnSwipeLeft, OnSwipeRight, OnSwipeDown;
    /// <summary>
    /// Invoked with the upward travel in screen pixels; Start creates an instance if none was
    /// assigned.
    /// </summary>
    public SwipeEvent OnSwipeUp;

    private Vector2 releasePosition;
    private DateTime fingerDownTime;
    private Vector2 pressPosition;
    private DateTime fingerUpTime;

    [SerializeField]
    private float _swipeThreshold = 50f;
    [SerializeField]
    private float _timeThreshold = 0.3f;

    /// <summary>
    /// False by default, so Update ignores all input until StartSwipeListener runs.
    /// </summary>
    private bool _isActivated;

    private void Start()
    {
        // Only OnSwipeUp gets a fallback instance here.
        if (OnSwipeUp == null)
        {
            OnSwipeUp = new SwipeEvent();
        }
    }

    private void Update ()
    {
        if (!_isActivated)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            releasePosition = Input.mousePosition;
            pressPosition = Input.mousePosition;
            fingerDownTime = DateTime.Now;
        }
        // A press sets both positions; a release then sets only releasePosition, so pressPosition
        // still holds the press point. Distances are therefore release minus press.
        if (Input.GetMouseButtonUp(0))
        {
            releasePosition = Input.mousePosition;
            fingerUpTime = DateTime.Now;
            CheckSwipe();
        }

        // All touches write to the same fields, so a touch handled later in the loop overwrites an
        // earlier one's press point and time.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                releasePosition = touch.position;
                pressPosition = touch.position;
                fingerDownTime = DateTime.Now;
            }
            if (touch.phase == TouchPhase.Ended)
            {
                releasePosition = touch.position;
                fingerUpTime = DateTime.Now;
                CheckSwipe();
            }
        }
    }

    private void CheckSwipe()
    {
        // Example: press at 0 s and release at 0.25 s gives 0.25, which passes the 0.3 s limit; a
        // release at 0.4 s returns here.
        if (fingerUpTime.Subtract(fingerDownTime).TotalSeconds > _timeThreshold)
        {
            return;
        }

        float horizontalDistance = releasePosition.x - pressPosition.x;
        // Example: press (100,200) and release (180,230) give horizontal 80 > 50, firing right;
        // vertical 30 fires nothing.
        if (Mathf.Abs(horizontalDistance) > _swipeThreshold)
        {
            if (horizontalDistance > 0)
            {
                OnSwipeRight.Invoke();
            } else if (horizontalDistance < 0)
            {
                OnSwipeLeft.Invoke();
            }
        }

        float verticalDistance = releasePosition.y - pressPosition.y;
        if (Mathf.Abs(verticalDistance) > _swipeThreshold)
        {
            if (verticalDistance > 0)
            {
                OnSwipeUp.Invoke(verticalDistance);
            } else if (verticalDistance < 0)
            {
                OnSwipeDown.Invoke();
            }
        }

        // A second CheckSwipe without a new press now measures zero distance.
        pressPosition = releasePosition;
    }

    public void StartSwipeListener()
    {
        _isActivated = true;
    }

    public void StopSwipeListener()
    {
        _isActivated = false;
    }
}
