/*
 * Runs a fishing minigame. While SetActive(true) holds, Update adds up elapsed time and, at random
 * intervals from _tweenReplayRange, plays the bobbing tween with its sound. FinalizeFishing
 * decides the outcome. Reeling in while the bobbing tween plays rolls against _catchFishPercentage
 * to show either the fish or the boot. Reeling when it is not playing fails and fires
 * OnFailedFishing. Each boot raises the catch chance by an increment property, and each fish
 * resets it to the initial property.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.Core;
using Audio;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.Events;

public class ActivityFishing : ManagedBehaviour
{
    [SerializeField]
    private TweenCommand _tweenCommand;

    [SerializeField]
    private TweenDuckBobbing _DuppTweener;

    [SerializeField]
    private GameObject _fishObject;

    [SerializeField]
    private TweenCommand _fishTweenCommand;

    [SerializeField]
    private GameObject _garbageObject;

    [SerializeField]
    private TweenCommand _garbageTweenCommand;

    [SerializeField]
    private AbstractCommandHandler _disableSelfCommand;

    /// <summary>
    /// Minimum and maximum seconds between bobbing tweens, 2 to 4 by default.
    /// </summary>
    [SerializeField]
    private Vector2 _tweenReplayRange = new Vector2(2f, 4f);

    private bool _isActive;

    private float _nextDelay;

    /// <summary>
    /// A running total of elapsed time rather than a per-frame delta; it is never reset.
    /// </summary>
    private float _deltaTime;

    /// <summary>
    /// Probability from 0 to 1 compared against a random roll in FinalizeFishing.
    /// </summary>
    private float _catchFishPercentage = 0.5f;

    [Space]
    [SerializeField]
    [AudioEvent]
    private string OnDuppTweenAudio;

    [SerializeField]
    [AudioEvent]
    private string OnReelInAudio;

    [SerializeField]
    [AudioEvent]
    private string OnCaughtFishAudio;

    [SerializeField]
    [AudioEvent]
    private string OnCaughtBootAudio;

    public UnityEvent OnFailedFishing;

    protected override void OnStart()
    {
        base.OnStart();
        SetupNextDelay();
        // When the service pulse already finished before this start, the initial chance is read
        // here as well.
        if (ServiceManager.Instance.FinishedPulse)
        {
            OnGameLoadedInternal();
        }
    }

    protected override void OnGameLoaded()
    {
        OnGameLoadedInternal();
        base.OnGameLoaded();
    }

    private void OnGameLoadedInternal()
    {
        _catchFishPercentage =
            AbstractGameProperties<GlobalProperties>.Get<float>("InitialCatchFishPercentage", 0.5f);
    }

    protected override void OnResumed()
    {
        base.OnResumed();
        // A new target is taken from the current running total, so time spent paused does not
        // trigger an immediate bob.
        SetupNextDelay();
    }

    public void StartFishing()
    {
        AudioManager.Controller.PlayAudioEvent(OnReelInAudio);
    }

    private void Update()
    {
        //the actual fishing thingy
        if (!_isActive)
        {
            return;
        }
        _deltaTime += Time.deltaTime;
        if (_deltaTime >= _nextDelay)
        {
            // If the bobber is still moving, the tween is not restarted; a new interval is
            // scheduled instead.
            if (_DuppTweener.IsPlaying())
            {
                SetupNextDelay();
                return;
            }
            _tweenCommand.Run();
            AudioManager.Controller.PlayAudioEvent(OnDuppTweenAudio);
            SetupNextDelay();
        }
    }

    public void FinalizeFishing()
    {
        //end condition of fishing activity
        if (_DuppTweener.IsPlaying())
        {
            // With chance 0.5 a roll of 0.7 gives a boot and raises it to 0.7 by the default
            // increment; a roll of 0.6 then gives a fish and resets it to 0.5.
            if (Random.Range(0f, 1f) < _catchFishPercentage)
            {
                _catchFishPercentage = AbstractGameProperties<GlobalProperties>.Get<float>("InitialCatchFishPercentage", 0.5f);
                PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.PerfectFish);
                //fish caught
                _fishObject.SetActive(value: true);
                // Each tween is prepared before the command fires it.
                foreach (AbstractTween item in _fishTweenCommand.TweensToFire)
                {
                    item.PrepareTween();
                }
                _fishTweenCommand.Run();
                _disableSelfCommand.Run();
                AudioManager.Controller.PlayAudioEvent(OnCaughtFishAudio);
                // Records the outcome in the LastItemFished global property; the boot branch
                // writes FishedShoe.
                AbstractGameProperties<GlobalProperties>.Set<string>("LastItemFished", "FishedFish");
            }
            else
            {
                _catchFishPercentage += AbstractGameProperties<GlobalProperties>.Get<float>("IncrementalCatchFishPercentage", 0.2f);
                //boot catch
                _garbageObject.SetActive(value: true);
                foreach (AbstractTween item in _garbageTweenCommand.TweensToFire)
                {
                    item.PrepareTween();
                }
                _garbageTweenCommand.Run();
                _disableSelfCommand.Run();
                AudioManager.Controller.PlayAudioEvent(OnCaughtBootAudio);
                AbstractGameProperties<GlobalProperties>.Set<string>("LastItemFished", "FishedShoe");
            }
        }
        else
        {
            // Reeling in without a bite disables the activity and notifies OnFailedFishing
            // listeners.
            _disableSelfCommand.Run();
            OnFailedFishing.Invoke();
            AudioManager.Controller.PlayAudioEvent(OnReelInAudio);
        }
    }

    public void SetActive(bool value)
    {
        _isActive = value;
    }

    private void SetupNextDelay()
    {
        _deltaTime += Time.deltaTime;
        // The next bob fires when the total reaches now plus a random interval; a total of 10.0
        // and a roll of 3.2 means it fires at 13.2.
        _nextDelay = _deltaTime + Random.Range(_tweenReplayRange.x, _tweenReplayRange.y);
    }
}
