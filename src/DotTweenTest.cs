/*
 * Animates a clock with DOTween: the big hand makes one full turn per hour for HoursPassed hours
 * within duration seconds, while the little hand turns 30 degrees per hour alongside it. Inspector
 * booleans act as buttons polled in Update: reset smoothly rewinds the sequence, and startRestart
 * rewinds it and builds a new one. StartClock must run before either flag is used, because both
 * act on the sequence it creates.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DotTweenTest : MonoBehaviour
{
    public GameObject BigHand;
    public GameObject littleHand;
    private Vector3 startRotation;

    public float duration = 2;
    public int HoursPassed = 10;

    private Sequence sequence;
    private Tweener tweener;
    public Sequence tweenSequence;
    public Tweener tweenerTween;

    private Tweener bigHandTween;
    private Tweener littleHandTween;
    


    [Header("Buttons")]
    public bool reset;
    public bool startRestart;
    public void StartClock()
    {
        DOTween.Init(true, true, LogBehaviour.Verbose);
        // Example: duration 2 and HoursPassed 10 give 10 loops of 0.2 s, each adding -360 degrees.
        bigHandTween = BigHand.transform.DORotate(new Vector3(0f, 0f, -360f), duration / HoursPassed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(HoursPassed).SetAutoKill(false);
        // Duration() includes loops by default, so with the example values the little hand turns
        // -300 degrees over the same 2 s.
        littleHandTween = littleHand.transform.DORotate(new Vector3(0f, 0f, -30 * HoursPassed), bigHandTween.Duration(), RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
        sequence = DOTween.Sequence();
        sequence.Append(bigHandTween).Join(littleHandTween).SetAutoKill(false);

    }

    void Update()
    {
        if(reset)
        {
            reset = false;
            sequence.SmoothRewind();
        }
        if(startRestart)
        {
            startRestart = false;
            sequence.Rewind(true);
            // Rebuilds both tweens from the current duration and HoursPassed, so inspector edits
            // take effect on restart.
            bigHandTween = BigHand.transform.DORotate(new Vector3(0f, 0f, -360f), duration / HoursPassed, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(HoursPassed);
            littleHandTween = littleHand.transform.DORotate(new Vector3(0f, 0f, -30 * HoursPassed), bigHandTween.Duration(), RotateMode.LocalAxisAdd).SetEase(Ease.Linear);
            sequence = DOTween.Sequence();
            sequence.SetAutoKill(false);
            sequence.Append(bigHandTween).Join(littleHandTween);
        }
    }
}
