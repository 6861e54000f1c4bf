/*
 * Runs the swing mini-game. StartActivity checks that the activity is allowed and that it is not
 * evening, switches the UI into swing mode and starts listening for swipes. Each right swipe that
 * passes the input cooldown becomes a Push, which plays good or bad feedback and flags an impulse
 * for FixedUpdate to apply on the next physics step. While the game runs, Update stretches the
 * swing art with the swing's tilt. StopSwing halts the body, and a coroutine waits for the swing
 * to hang near upright before resetting it and calling StopActivity, which restores the UI and the
 * child's scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class SwingActivityController : ManagedBehaviour
{
    /// <summary>
    /// The push count restarts at zero each run and is incremented before this check, so only
    /// pushes where the new count is below this value add comfort; with 3, only the first two
    /// pushes do.
    /// </summary>
    public int MinimumPushes = 3;
    
    [SerializeField] private Live2DCommand _goodSwingLive2DCommand;
    [SerializeField] private Live2DCommand _badSwingLive2DCommand;
    
    [SerializeField] private Rigidbody2D _swingRb;
    [SerializeField] private Transform _swingArtContainer;
    [SerializeField] private GameObject _swingStartButton;
    [SerializeField] private CanvasGroup _swingCanvas;
    [SerializeField] private Transform _live2DPanel;
    [SerializeField] private SwipeManager _swipeManager;
    [SerializeField] private GameObject _rightArrowButton;
    [SerializeField] private CanvasGroup _pickupItemsCanvasGroup;
    [SerializeField] private GameObject _stopActivityButton;

    private float _timeBetweenInputs = 0.5f;
    
    [SerializeField] private AudioCommand _goodSwingAudioCommand;
    [SerializeField] private AudioCommand _badSwingAudioCommand;

    private RectTransform _clausRectTransform;
    private RectTransform ClausRectTransform
    {
        // Looked up on first use and cached; while the result is null the lookup repeats on each
        // access.
        get {
            if (_clausRectTransform == null) {
                _clausRectTransform = Game.Find<Live2DRepositioner>().GetComponent<RectTransform>();
            }
            return _clausRectTransform;
        }
    }
    
    Vector3 _startPosition;

    protected override void OnStart()
    {
        base.OnStart();
        _startPosition = _swingRb.transform.position;

        // Gravity is multiplied by the world x-scale, and the push impulse uses the same factor,
        // so the swing's motion keeps its proportions when the canvas scale changes.
        _swingRb.gravityScale *= transform.lossyScale.x;
    }

    public void OnSwipeLeft() {
        if (_isActivityRunning == false) {
            return;
        }
    }

    public void OnSwipeRight() {
        if (_isActivityRunning == false) {
            return;
        }

        if (CanProcessInput()) {
            Push();
        }
    }
    
    bool IsEvening() {
        return ( GameTimeService.Instance.PeriodOfDay == PRIBEVAN.GameTime.TimeOfDayPeriod.Evening ||
                 GameTimeService.Instance.PeriodOfDay == PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime );
    }

    bool _isActivityRunning = false;
    Vector3 _childScaleBeforeSwing;

    public void StartActivity() {
        if (ActivityService.Instance.CanRunActivity("Swing") == false) { return; }

        if (IsEvening()) { return; }
        
        _swingArtContainer.transform.localScale = Vector3.one;

        _pushes = 0;
        GameEventService.Fire("UIPanel/HideBottomPanel", this);
        if (_rightArrowButton != null) {
            _rightArrowButton.SetActive(false);
        }

        if (_pickupItemsCanvasGroup != null) {
            _pickupItemsCanvasGroup.blocksRaycasts = false;
        }

        _isActivityRunning = true;

        _swingRb.isKinematic = false;
        _swingStartButton.SetActive(false);
        _stopActivityButton.SetActive(true);

        _swingCanvas.alpha = 1;
        _swingCanvas.interactable = true;
        _swingCanvas.blocksRaycasts = true;

        // Saved so StopActivity can put the child back to this scale.
        if (ClausRectTransform != null) {
            _childScaleBeforeSwing = ClausRectTransform.transform.localScale;
        }

        Properties.Set("ChildAwayState", AwayState.OnSwing);

        ShowTutorialNotification();
        _swipeManager.StartSwipeListener();
    }
    
    void ShowTutorialNotification()
    {
        Activity activity = Rules.Get<Activity>("Swing");
        activity?.TryPromptTutorialIfAny();
    }

    public void StopActivity() {
        
        GameEventService.Fire("UIPanel/ShowBottomPanel", this);
        if (_rightArrowButton != null) {
            _rightArrowButton.SetActive(true);
        }
        if (_pickupItemsCanvasGroup != null) {
            _pickupItemsCanvasGroup.blocksRaycasts = true;
        }
        _swingStartButton.SetActive(true);

        _swingCanvas.alpha = 0;
        _swingCanvas.interactable = false;
        _swingCanvas.blocksRaycasts = false;

        _swipeManager.StopSwipeListener();
        _swingArtContainer.transform.localScale = Vector3.one;

        Properties.Set("ChildAwayState", AwayState.Available);

        if (ClausRectTransform != null) {
            ClausRectTransform.localScale = _childScaleBeforeSwing;
        }
        
        ActivityService.Instance.RunActivity("Swing");
    }

    private void FixedUpdate()
    {
        if (_isActivityRunning == false) {
            return;
        }

        // The impulse is applied here rather than in Push, so the force lands inside a physics
        // step.
        if (_pushNextFrame == true)
        {
            _swingRb.AddRelativeForce(new Vector2(150 * _swingRb.transform.lossyScale.x, 0), ForceMode2D.Impulse);
            _pushNextFrame = false;
        }

        if (_swingRb.velocity.magnitude > 1500) //Magic number
        {
            _swingRb.velocity = Vector2.ClampMagnitude(_swingRb.velocity, 1500);
        }
    }

    public void StopSwing()
    {
        _stopActivityButton.SetActive(false);

        // The body stays non-kinematic after this, so gravity pulls the swing back toward its rest
        // position.
        _swingRb.velocity = Vector2.zero;
        _swingRb.angularVelocity = 0;

        _isActivityRunning = false;
        StartCoroutine(WaitForStoppingPosition());
    }

    IEnumerator WaitForStoppingPosition()
    {
        // rotation.z is the quaternion component sin(angle/2), so ±0.01 is roughly ±1.15 degrees;
        // the loop checks once per frame until the swing is that close to upright.
        while (_swingRb.transform.rotation.z <= -0.01 || _swingRb.transform.rotation.z > 0.01)
        {
            yield return null;
        }
        _swingRb.isKinematic = true;
        _swingRb.velocity = Vector2.zero;
        _swingRb.angularVelocity = 0;
        _swingRb.position = _startPosition;
        StopActivity();
    }

    DateTime _lastInputTime = DateTime.MinValue;

    bool CanProcessInput()
    {
        // The first input is accepted at once and records the time. Later inputs pass only when
        // more than _timeBetweenInputs seconds have passed since the last accepted one, and
        // rejected inputs leave the timestamp unchanged.
        if (_lastInputTime == DateTime.MinValue)
        {
            _lastInputTime = DateTime.Now;
            return true;


        }
        if (DateTime.Now.Subtract(_lastInputTime).TotalSeconds > _timeBetweenInputs)
        {
            _lastInputTime = DateTime.Now;
            return true;
        }
        return false;

    }
    void HandleCharacterScale() {
        // Quaternion z times 100. For z > 0, height stretches twice as much as width; for example,
        // z = 10 gives a scale of (1.025, 1.05). For z ≤ 0, both axes shrink equally; for example,
        // z = -20 gives 0.85.
        var z = _swingRb.transform.rotation.z * 100;
        if (z > 0) {
            _swingArtContainer.transform.localScale = new Vector3(1 + (z*0.0025f),1 + (z*0.005f),1);
        } else {
            _swingArtContainer.transform.localScale = new Vector3(1 + (z*0.0075f),1 + (z*0.0075f),1);
        }
    }
    
    int _pushes = 0;
    
    void Update()
    {
        if (_isActivityRunning == false) {
            return;
        }
        HandleCharacterScale();
    }

    bool _pushNextFrame = false;

    void Push()
    {
        // Same scaled quaternion z; the limits 15 and -30 are about 17 and -35 degrees, and pushes
        // outside that window are ignored.
        var cleanZRotation = _swingRb.transform.localRotation.z * 100;

        if (cleanZRotation > 15 || cleanZRotation < -30)
        {
            return;
        }

        // A push counts as good when the swing moves in +x or is at rest.
        if (_swingRb.velocity.x >= 0)
        {
            _goodSwingAudioCommand.Run();
            _goodSwingLive2DCommand.Run();

        }
        else
        {
            _badSwingAudioCommand.Run();
            _badSwingLive2DCommand.Run();
        }
        // Checked before the increment, so the prompt is tried on the 1st, 4th, 7th and every
        // third push after that.
        if (_pushes % 3 == 0) {
            GameManager.Instance.TryRunPrompt("SwingSwingingOnSwing");
        }
        _pushes++;

        if (_pushes < MinimumPushes) {
            Properties.Add("Comfort", 0.05f);
        }

        _pushNextFrame = true;
    }
}
