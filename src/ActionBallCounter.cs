/*
 * Counts how often the animator enters the "BallBackward" state, sampling only every 0.25 seconds.
 * When the count reaches numberofPlayBeforeReset it records that the ball was played today, shows
 * the inactive ball, hides its own parent, shows the bottom panel and invokes FinishedPlaying.
 * OnEnable resets the count and marks the ball as being played with.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
///     Counts the throws of a ball game and ends the game after a set number of throws.
/// </summary>
public class ActionBallCounter : MonoBehaviour
{
    public Animator animator;
    public GameObject ballInactive;
    public int numberofPlayBeforeReset = 2;
    public UnityEvent FinishedPlaying = new UnityEvent();

    private int _currentNumber;
    private bool prevAnimation;
    private float currentTime;
    private float interval = 0.25f;

    private void OnEnable()
    {
        _currentNumber = 0;
        currentTime = 0f;
        GameManager.SetIsBallBeingPlayedWith(true);
    }

    private void Update()
    {
        // Once finished, Update does nothing until OnEnable resets the count.
        if (_currentNumber >= numberofPlayBeforeReset) return;

        if (currentTime < interval)
        {
            currentTime += Time.deltaTime;
            return;
        }

        currentTime = 0f;

        // Counts a rising edge only, meaning the state is BallBackward now but was not at the last
        // sample, so one long backward clip counts once.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName("BallBackward") && !prevAnimation)
        {
            _currentNumber++;
        }

        if (_currentNumber == numberofPlayBeforeReset)
        {
            if (!GlobalProperties.Get<bool>("Today/HasPlayedBall", false))
            {
                GlobalProperties.Set<bool>("Today/HasPlayedBall", true);
            }

            ballInactive.SetActive(true);
            transform.parent.gameObject.SetActive(false);
            GameEventService.Fire("UIPanel/ShowBottomPanel", null);
            GameManager.SetIsBallBeingPlayedWith(false);
            FinishedPlaying.Invoke();
        }

        prevAnimation = animator.GetCurrentAnimatorStateInfo(0).IsName("BallBackward");
    }
}
