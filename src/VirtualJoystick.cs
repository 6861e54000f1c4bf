/*
 * A floating joystick. While active, a press moves it to the press point and shows it. While the
 * press is held, each frame converts the pointer's offset from the background centre into
 * background radii, applies the axis option and dead zone, and clamps the result to length 1. It
 * then moves the handle and raises JoystickInputEvent. Release hides it and clears
 * IsMovingJoystick, which FishingActivityController reads.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class JoystickInputEvent : UnityEngine.Events.UnityEvent<Vector3>
{
}

public class VirtualJoystick : MonoBehaviour
{
    public JoystickInputEvent JoystickInputEvent;
    /// <summary>
    /// Input lengths at or below this become zero, so the default 0 only zeroes a pointer exactly
    /// at the centre.
    /// </summary>
    [SerializeField] protected float deadZone = 0;
    [SerializeField] protected AxisOptions axisOptions = AxisOptions.Both;
    [SerializeField] protected bool snapX = false;
    [SerializeField] protected bool snapY = false;

    [SerializeField] protected RectTransform background = null;
    [SerializeField] protected RectTransform handle = null;
    /// <summary>
    /// The handle offset is input × radius × handleRange.
    /// </summary>
    [SerializeField] protected float handleRange = 1;

    protected Vector2 input = Vector2.zero;
    protected RectTransform baseRect = null;
    protected Canvas canvas;
    protected Camera cam;

    public AxisOptions AxisOptions
    {
        get { return axisOptions; }
        set { axisOptions = value; }
    }

    public bool SnapX
    {
        get { return snapX; }
        set { snapX = value; }
    }

    public bool SnapY
    {
        get { return snapY; }
        set { snapY = value; }
    }

    /// <summary>
    /// Set on press and cleared on release or deactivation; the fishing controller uses it to
    /// decide when progress and floater moves apply.
    /// </summary>
    public bool IsMovingJoystick;
    private CanvasGroup _canvasGroup;
    private bool _isActive;

    public void ActivateJoystick()
    {
        _isActive = true;
    }

    public void DeactivateJoystick()
    {
        _isActive = false;
        // The joystick is hidden on deactivation and stops moving.
        IsMovingJoystick = false;
        _canvasGroup.alpha = 0;
    }

    private void Awake()
    {
        // The CanvasGroup must be on this object, because Start, Update and DeactivateJoystick set
        // its alpha without a null check.
        _canvasGroup = GetComponent<CanvasGroup>();
    }

    protected void Start()
    {
        if (JoystickInputEvent == null)
            JoystickInputEvent = new JoystickInputEvent();

        baseRect = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        if (canvas == null)
            Debug.LogError("The Joystick is not placed inside a canvas");

        Vector2 center = Vector2.one / 2; //There were setted to 0.5f, maybe necessary change in some another project.
        background.pivot = center;
        handle.anchorMin = center;
        handle.anchorMax = center;
        handle.pivot = center;
        // With centred anchors and pivots, a zero anchoredPosition puts the handle at the
        // background centre, and offsets are measured from there.
        handle.anchoredPosition = Vector2.zero;

        _canvasGroup.alpha = 0;
    }

    void MovingHandle()
    {
        if (!_isActive) return;

        cam = null;
        // The camera stays null for overlay canvases, as RectTransformUtility expects for
        // screen-space overlay.
        if (canvas.renderMode == RenderMode.ScreenSpaceCamera)
            cam = canvas.worldCamera;

        var position = (Vector3)RectTransformUtility.WorldToScreenPoint(cam, background.position);
        var radius = background.sizeDelta / 2;
        //Input formula
        input = (Vector2)(Input.mousePosition - position) / (radius * canvas.scaleFactor);

        FormatInput();
        HandleInput(input.magnitude, input.normalized, radius, cam);
        handle.anchoredPosition = input * radius * handleRange;

        JoystickInputEvent?.Invoke(input);
    }


    private void Update()
    {
        if (!_isActive) return;

        // The joystick jumps to the press point in canvas world space, with its local z flattened
        // to 0.
        if (Input.GetMouseButtonDown(0))
        {
            _canvasGroup.alpha = 1;
            IsMovingJoystick = true;
            cam = canvas.renderMode == RenderMode.ScreenSpaceCamera ? canvas.worldCamera : null;
            Vector3 pressPoint;
            RectTransformUtility.ScreenPointToWorldPointInRectangle((RectTransform)canvas.transform, Input.mousePosition, cam, out pressPoint);
            transform.position = pressPoint;
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
        }

        if (Input.GetMouseButtonUp(0))
        {
            _canvasGroup.alpha = 0;
            IsMovingJoystick = false;
        }

        // It runs in the same frame as the press, so the first event is sent with the pointer at
        // the centre.
        if (IsMovingJoystick)
        {
            MovingHandle();
        }
    }

    protected void FormatInput()
    {
        if (axisOptions == AxisOptions.Horizontal)
            input = new Vector2(input.x, 0f);
        else if (axisOptions == AxisOptions.Vertical)
            input = new Vector2(0f, input.y);
    }


    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > deadZone)
        {
            // Lengths above the dead zone but at most 1 pass through unchanged; longer ones become
            // unit vectors.
            if (magnitude > 1)
                input = normalised;
        }
        else
        {
            input = Vector2.zero;
        }
    }
}
