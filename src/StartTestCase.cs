/*
 * Restarts play into a fixed test day. Run closes any running session first and defers the load
 * until the post-reset hook; otherwise it loads at once. The object hides itself on Awake.
 */
using Lantaro.MyChild;
using PRIBEVAN.Commands;
using PRIBEVAN;
using System.Collections;
using UnityEngine;

public class StartTestCase : ManagedBehaviour, IRun
{
    [SerializeField]
    private SceneLoader _loader;

    bool _waitingForGameReset;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    public void Run()
    {
        if (ServiceManager.Instance.FinishedPulse)
        {
            Game.Instance.CloseGameSession();
            // The flag tells PostGameReset that this reset was requested here and should be
            // followed by loading the test day.
            _waitingForGameReset = true;
            return;
        }

        LoadTestDay();
    }

    public override void PostGameReset()
    {
        base.PostGameReset();

        if (_waitingForGameReset)
        {
            // Waits one frame after the reset before loading, on the game, as this object is
            // inactive.
            Game.Instance.StartCoroutine(WaitToLoadTestDay());
            _waitingForGameReset = false;
        }
    }

    private void LoadTestDay()
    {
        _loader.SetBuildStartDate(443);
        _loader.StartLoad(false);
    }

    public IEnumerator WaitToLoadTestDay()
    {
        yield return null;
        LoadTestDay();
    }
}
