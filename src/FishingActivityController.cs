/*
 * Runs a fishing mini-game. StartActivity shows the rod, floater, line and fish and starts the
 * fish wandering and the joystick. Joystick events move the rod at once and queue floater offsets
 * that Update applies a little later, clamped to PlayArea. While the floater overlaps the fish
 * during input, CatchingProgress grows. Passing TIME_REQUIRED_CATCH ends the round and rolls a
 * reward type, then a weighted loot entry. It shows the caught image, records the item and
 * animates it away. When the animation ends, the "Fish" activity runs, the attempt is counted and
 * the lake prompt is tried. Nothing starts during evening periods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.FileUtils;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FishingActivityController : MonoBehaviour
{
    [Serializable]
    public enum FishingRewardType
    {
        Fish,
        Trash,
        Treasure
    }

    [Serializable]
    public class FishingReward
    {
        /// <summary>
        /// The item name is looked up through GameRules when the reward is caught.
        /// </summary>
        [GameItem] public string ItemName;
        public FishingRewardType RewardType;
        /// <summary>
        /// A relative weight compared only against entries of the same RewardType, not a
        /// percentage.
        /// </summary>
        public float LootProbability;
        /// <summary>
        /// Used only for Fish rewards; treasure and trash load their sprite from the game item's
        /// resource.
        /// </summary>
        public Sprite FishVisual;
    }

    /// <summary>
    /// Gates the per-frame floater and catch logic in Update; CancelActivity clears it and
    /// StartActivity sets it.
    /// </summary>
    private bool _isActivityRunning = true;

    [SerializeField] private ParticlesCommand _bubblesParticlesCommand;
    [SerializeField] private VirtualJoystick _joystick;
    private RectTransform _fishRect;

    [SerializeField] private Transform _tweenTransformMiddle;

    [SerializeField] private Transform _tweenTransformCorner;
    [SerializeField] private Transform _tweenTransformGarbageEnd;

    [SerializeField] private GameObject _floater;
    [SerializeField] private GameObject _fishingRod;
    [SerializeField] private GameObject _fish;
    [SerializeField] private GameObject _fishingLine;
    [SerializeField] private GameObject _fishCaughtImage;
    [SerializeField] private GameObject _cancelActivityButton;
    [SerializeField] private FishAI _fishAI;
    private RectTransform _floaterRect;

    [SerializeField] private BasicPanel _allActivitiesPanel;
    public float speed = 2000f;

    /// <summary>
    /// These chances share a 0–100 scale and are read as cumulative bands by GetRewardType.
    /// </summary>
    private float _fishCatchingChance = 70;
    private float _treasureCatchingChance = 5;
    private float _trashCatchingChance = 25;
    /// <summary>
    /// A catch fires as soon as CatchingProgress, in seconds of qualifying input, exceeds this
    /// value.
    /// </summary>
    public float TIME_REQUIRED_CATCH = 0;
    public float CatchingProgress = 0;
    /// <summary>
    /// A queue of floater displacements, with one entry added per joystick event and one applied
    /// per frame, so the floater trails the rod.
    /// </summary>
    private List<Vector3> storedPositions;

    public float TimeBetweenAnimations = 1.5f;
    /// <summary>
    /// Screen width over 1080: a 2160-pixel-wide screen gives 2, which doubles rod and floater
    /// steps.
    /// </summary>
    private float resolutionFactorX = 1;

    [SerializeField] List<FishingReward> _lootList;

    [SerializeField] private UnityEvent _onFinishFishing;

    private Vector3 _startPositionFloater;
    private Vector3 _startPositionFishingRod;

    private Quaternion _startRotationFloater;
    private Quaternion _startRotationFishingRod;

    public RectTransform PlayArea;

    public Transform MaxPositionY;
    public Transform MinPositionY;
    public Transform MaxPositionX;

    private static float REFERENCE_RESOLUTION = 1080f;

    public GameObject waterEffect;

    private void Start()
    {
        // Applied once, so the default 2000 becomes 700.
        speed *= 0.35f;

        resolutionFactorX = UnityEngine.Screen.width / REFERENCE_RESOLUTION;
        storedPositions = new List<Vector3>();
        // The starting pose of the rod and floater is captured here so that ResetActivity can
        // restore it after every round.
        _startRotationFishingRod = _fishingRod.transform.rotation;
        _startPositionFishingRod = _fishingRod.transform.position;

        _startPositionFloater = _floater.transform.position;
        _startRotationFloater = _floater.transform.rotation;

        _fishRect = _fish.GetComponent<RectTransform>();

        _floaterRect = _floater.GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        // The listener added here is removed in OnDisable, so a disabled controller ignores
        // joystick input.
        _joystick.JoystickInputEvent.AddListener(HandleJoystickMovement);
    }

    private void OnDisable()
    {
        _joystick.JoystickInputEvent.RemoveListener(HandleJoystickMovement);
    }

    private bool IsEvening()
    {
        return GameTimeService.Instance.PeriodOfDay == PRIBEVAN.GameTime.TimeOfDayPeriod.Evening || GameTimeService.Instance.PeriodOfDay == PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime;
    }

    public void StartActivity()
    {
        // Returns without changing anything when the game time is in either evening period.
        if (IsEvening())
        {
            return;
        }

        _allActivitiesPanel.Disable();

        _isActivityRunning = true;
        _cancelActivityButton.SetActive(true);
        _fish.SetActive(true);
        _fishAI.StartFishBehaviour();
        _fishingLine.SetActive(true);
        // The floater's scale is set from its current height before it is shown, so it never
        // appears at a stale size.
        ResetFloaterScale();
        _floater.SetActive(true);
        _fishingRod.SetActive(true);
        _joystick.ActivateJoystick();
        ShowTutorialNotification();
    }

    private void ShowTutorialNotification()
    {
        var fishingActivity = GameRules.Get<Activity>("Fish", true);
        if (fishingActivity != null)
        {
            fishingActivity.TryPromptTutorialIfAny();
        }
    }

    private System.Collections.IEnumerator StopActivityCoroutine()
    {
     
        // Runs after the catch or garbage animation finishes.
        ActivityService.Instance.RunActivity("Fish");

        // A read-then-write counter that defaults to 0, so the first finished round stores 1.
        var previousFishsCount = TAFileUtils.Instance.GetInt("TAFishingAchievement", 0);
        TAFileUtils.Instance.SetInt("TAFishingAchievement", previousFishsCount + 1);

        // LastItemFished is read only after this 0.1-second wait, and the prompt receives whether
        // it equals "Glasses".
        yield return new WaitForSeconds(.1f);
        var fishedSomethingInteresting = AbstractGameProperties.Get<string>("LastItemFished") == "Glasses";

        GameManager.Instance.TryRunPrompt("FishingAtLake", fishedSomethingInteresting);
    }


    private void StopActivity()
    {
        ActivityService.Instance.RunActivity("Fish");


        var fishedSomethingInteresting = AbstractGameProperties.Get<string>("LastItemFished") == "Glasses";

        GameManager.Instance.TryRunPrompt("FishingAtLake", true);
    }


    /// <summary>
    /// Hides every fishing object, stops the fish, restores the rod and floater pose, zeroes
    /// progress and returns control to the activities panel.
    /// </summary>
    public void CancelActivity()
    {
        _cancelActivityButton.SetActive(false);

        _isActivityRunning = false;
        _fishAI.StopFishBehaviour();
        _fish.SetActive(false);
        _fishingLine.SetActive(false);
        _floater.SetActive(false);
        _fishingRod.SetActive(false);
        ResetActivity();
        _joystick.DeactivateJoystick();
        _allActivitiesPanel.Enable();
    }

    private void CatchSomething()
    {
        // Cancelling first clears _isActivityRunning, so Update stops calling
        // CalculateCatchingProgress and no second catch can fire.
        CancelActivity();
        ResetFloaterScale();

        var reward = GetRewardType();
        var lootItem = GetRandomLoot(reward);

        if (lootItem == null)
        {
            // The catch animation still plays so that its OnComplete finishes the round, even
            // though nothing is awarded.
            PlayCatchAnimation();
            Log.Error("GameItem", $"No loot entry found for reward type {reward}");
            return;
        }

        var gameItem = GameRules.Get<GameItem>(lootItem.ItemName);

        //if gameItem is null log error and return
        if (gameItem == null)
        {
            PlayCatchAnimation();
            Log.Error("GameItem", $"Was unable to get valid GameItem by name {lootItem.ItemName}");
            return;
        }

        //Load the sprite from the loot item.
        if (reward == FishingRewardType.Fish)
        {
            _fishCaughtImage.GetComponent<Image>().sprite = lootItem.FishVisual;
        }
        else
        {
            SimpleResourceHandler.LoadSpriteForImage(_fishCaughtImage.GetComponent<Image>(), gameItem.GetResource());
        }

        // StopActivityCoroutine reads this value once the animation ends.
        AbstractGameProperties.Set("LastItemFished", gameItem.Name);

        // Only fish and treasure reach the inventory. Trash plays the garbage animation and adds
        // nothing.
        if (reward == FishingRewardType.Fish || reward == FishingRewardType.Treasure)
        {
            PlayCatchAnimation();
            GameRules.Get<GameInventory>("PlayerInventory").AddItem(gameItem);
        }
        else
        {
            PlayGarbageAnimation();
        }
    }

    private void ResetFloaterScale()
    {
        //Scale floater by y position
        var scaleFactor = (-0.0042f * _floater.transform.localPosition.y) + 0.807f;
        _floater.transform.localScale = Vector3.one * scaleFactor;
    }

    private FishingRewardType GetRewardType()
    {
        // The integer Range excludes 100, so the roll is 0–99. With 70/5/25, rolls 0–69 give fish,
        // 70–74 try for treasure and 75–99 give trash.
        var randomValue = UnityEngine.Random.Range(0, 100);

        //In this try we will have 70% chance of catching fish, 5% chance of getting treasure and 25% chance of getting trash.
        if (randomValue < _fishCatchingChance)
        {
            //User caught a fish, update stat for achivement
            TAStatsManagerBase.Instance.UpdateStat(Achievements.Pescador);
            return FishingRewardType.Fish;
        }

        if (randomValue >= _fishCatchingChance &&
            randomValue < _fishCatchingChance + _treasureCatchingChance)
        {
            // Inside the treasure band, a failed CanCatchTreasure check turns the reward into
            // trash.
            if (CanCatchTreasure())
                return FishingRewardType.Treasure;

            return FishingRewardType.Trash;
        }
        else
        {
            return FishingRewardType.Trash;
        }
    }

    private bool CanCatchTreasure()
    {
        // A stored true value for FirstTimeFishing blocks treasure; a missing key or a false value
        // lets the check go on.
        if (AbstractGameProperties.Contains("FirstTimeFishing"))
        {
            if (AbstractGameProperties.Get<bool>("FirstTimeFishing"))
            {
                return false;
            }
        }


        var inventory = GameRules.Get<GameInventory>("PlayerInventory");

        // Without a player inventory, treasure is never allowed.
        if (inventory == null)
        {
            return false;
        }

        //Go fishing until you get the Shades
        return !inventory.HaveItem("Glasses");
    }


    /// <summary>
    /// Weighted pick among the entries of the chosen type. It returns null when there are no
    /// entries, and CatchSomething then logs an error and ends the round.
    /// </summary>
    private FishingReward GetRandomLoot(FishingRewardType selectedRewardType)
    {
        if (_lootList.IsNullOrEmpty())
        {
            return null;
        }

        var lootList = _lootList.FindAll(loot => loot.RewardType == selectedRewardType);

        if (lootList.IsNullOrEmpty())
        {
            return null;
        }

        var lootItem = lootList[0];
        // A single entry is returned directly, and weights are ignored.
        if (lootList.Count == 1)
        {
            return lootItem;
        }

        // Walks cumulative weights. With weights 1 and 3 the sum is 4, and a roll of 2.5 fails 2.5
        // < 1, then passes 2.5 < 4, so the second entry is picked.
        var sum = lootList.Sum(loot => loot.LootProbability);
        var randomValue = UnityEngine.Random.Range(0, sum);
        var current = 0f;

        for (int i = 0; i < lootList.Count; i++)
        {
            if (randomValue < current + lootList[i].LootProbability)
            {
                return lootList[i];
            }
            else
            {
                current += lootList[i].LootProbability;
            }
        }

        // The float Range can return its maximum. When the roll equals the sum, no band matches
        // and the first entry is returned.
        return lootItem;
    }


    /// <summary>
    /// The image starts at the fish and moves to the middle over 1 s. It then shrinks to zero while
    /// moving to the corner over another 1 s, because Join runs tween3 beside tween2.
    /// </summary>
    private void PlayCatchAnimation()
    {
        _fishCaughtImage.transform.localScale = Vector3.one;
        _fishCaughtImage.transform.position = _fish.transform.position;
        _fishCaughtImage.SetActive(true);
        var mySequence = DOTween.Sequence();
        var tween1 = _fishCaughtImage.transform.DOMove(_tweenTransformMiddle.transform.position, 1f);
        var tween2 = _fishCaughtImage.transform.DOScale(Vector3.zero, 1f);
        var tween3 = _fishCaughtImage.transform.DOMove(_tweenTransformCorner.transform.position, 1f);
        mySequence.Append(tween1).Append(tween2).Join(tween3).OnComplete(() => { StartCoroutine(StopActivityCoroutine()); });

        // Invoked as the animation starts, not when it ends, and only for fish and treasure.
        _onFinishFishing.Invoke();
    }


    private void PlayGarbageAnimation()
    {
        _fishCaughtImage.transform.localScale = Vector3.one;
        _fishCaughtImage.transform.position = _fish.transform.position;
        _fishCaughtImage.SetActive(true);
        var mySequence = DOTween.Sequence();
        // The image scales to one while moving to the middle for 0.5 s. It then shrinks while
        // moving to the garbage end for 1 s, about 1.5 s in all.
        var tween1 = _fishCaughtImage.transform.DOScale(Vector3.one, 0.5f);
        var tween2 = _fishCaughtImage.transform.DOMove(_tweenTransformMiddle.transform.position, 0.5f);
        var tween3 = _fishCaughtImage.transform.DOScale(Vector3.zero, 1f);
        var tween4 = _fishCaughtImage.transform.DOMove(_tweenTransformGarbageEnd.position, 1f);
        mySequence.Append(tween1).Join(tween2).Append(tween3).Join(tween4)
            .OnComplete(() => { StartCoroutine(StopActivityCoroutine()); });
    }


    private void ResetActivity()
    {
        CatchingProgress = 0;
        // The shake timer is measured in CatchingProgress units, so it must return to zero along
        // with the progress.
        _lastAnimationStartedTime = 0;
        _fishingRod.transform.rotation = _startRotationFishingRod;
        _fishingRod.transform.position = _startPositionFishingRod;
        _floater.transform.position = _startPositionFloater;
        _floater.transform.rotation = _startRotationFloater;
    }

    private void Update()
    {
        if (!_isActivityRunning)
        {
            return;
        }

        // The floater moves first, so the overlap test in CalculateCatchingProgress sees this
        // frame's floater position.
        HandleFloaterMovement();
        CalculateCatchingProgress();
    }

    private void HandleFloaterMovement()
    {
        // An offset is applied once the queue holds more entries than 0.035 / deltaTime, which is
        // about 2.1 at 60 fps, so from 3 entries. It is also applied whenever the joystick is
        // released with entries left, which drains the queue one entry per frame.
        if (((storedPositions.Count > (0.035f / Time.deltaTime)) ||
             !_joystick.IsMovingJoystick && storedPositions.Count > 0))
        {
            // If adding the x offset would take the floater past PlayArea's world-space half-width
            // around its position, only the x part is dropped.
            if (PlayArea.rect.width * PlayArea.transform.lossyScale.x / 2 + PlayArea.transform.position.x <
                _floater.transform.position.x + storedPositions[0].x ||
                PlayArea.transform.position.x - PlayArea.rect.width * PlayArea.transform.lossyScale.x / 2 >
                _floater.transform.position.x + storedPositions[0].x)
            {
                storedPositions[0] = new Vector3(0, storedPositions[0].y, storedPositions[0].z);
            }

            // The y part is checked against PlayArea's world-space half-height in the same way.
            if (PlayArea.rect.height * PlayArea.transform.lossyScale.y / 2 + PlayArea.transform.position.y <
                _floater.transform.position.y + storedPositions[0].y ||
                PlayArea.transform.position.y - PlayArea.rect.height * PlayArea.transform.lossyScale.y / 2 >
                _floater.transform.position.y + storedPositions[0].y)
            {
                storedPositions[0] = new Vector3(storedPositions[0].x, 0, storedPositions[0].z);
            }


            _floater.transform.position += storedPositions[0];
            ResetFloaterScale();
            storedPositions.RemoveAt(0);
        }
    }

    public void HandleJoystickMovement(Vector3 input)
    {
        HandleFishingRod(input);
    }

    private void HandleFishingRod(Vector3 input)
    {
        // Rod step is input × deltaTime × speed × 0.32 × resolutionFactorX / 3.75. At speed 700,
        // factor 1, 60 fps and full input, that is about 1 unit per event.
        var nextPosition = _fishingRod.transform.localPosition + new Vector3(input.x, input.y, 0) *
            (Time.deltaTime * speed * 0.32f * resolutionFactorX / 3.75f);

        // Moving right is blocked past MaxPositionX plus the rod's horizontal gap to the floater,
        // and any position left of minus MaxPositionX is blocked. Zeroing input.x stops the queued
        // floater offset as well as the rod.
        if (input.x > 0 && nextPosition.x > MaxPositionX.localPosition.x + Mathf.Abs(nextPosition.x -
            _floater.transform.localPosition.x) ||
            nextPosition.x < -MaxPositionX.localPosition.x)
        {
            input.x = 0;
            nextPosition.x = _fishingRod.transform.localPosition.x;
        }

        // The rod's vertical range is MinPositionY to MaxPositionY in local units. Zeroing input.y
        // also stops the floater vertically.
        if (nextPosition.y > MaxPositionY.localPosition.y || nextPosition.y < MinPositionY.localPosition.y)
        {
            input.y = 0;
            nextPosition.y = _fishingRod.transform.localPosition.y;
        }

        // Without the 0.32 / 3.75 factor, each floater offset is about 11.7 times the rod's step.
        storedPositions.Add(new Vector3(input.x, input.y, 0) * (Time.deltaTime * speed * resolutionFactorX));
        _fishingRod.transform.localPosition = nextPosition;


        // The tilt is −8 degrees per unit of x input, and it is reset to upright when input.x was
        // zeroed.
        _fishingRod.transform.rotation = Quaternion.Euler(0, 0, -8f * input.x);
    }

    public void PlayWaterSplashAnimation()
    {
        // The effect is spawned under this object and keeps its world pose, then is placed on the
        // floater. Child 0 grows and fades over 0.75 s, and child 1 fades after a 0.25 s delay.
        var obj = Instantiate(waterEffect, transform, true);
        obj.transform.position = _floater.transform.position;
        obj.transform.GetChild(0).DOScale(Vector3.one, .75f);
        obj.transform.GetChild(0).GetComponent<CanvasGroup>().DOFade(0f, .75f);
        obj.transform.GetChild(1).GetComponent<CanvasGroup>().DOFade(0f, .75f).SetDelay(.25f);
        // The object is destroyed when this delayed 0.25-second scale ends, 0.5 s after spawning.
        obj.transform.GetChild(1).DOScale(Vector3.one * .7f, .25f).SetDelay(.25f)
            .OnComplete(() => Destroy(obj));
    }

    private float _lastAnimationStartedTime;
    [SerializeField] private Animator _floaterAnimator;

    private void CalculateCatchingProgress()
    {
        if (IsNearFish())
        {
            // Progress builds only while the floater overlaps the fish and either the joystick is
            // held or controller mode is on.
            if (_joystick.IsMovingJoystick || ControllerSelector.instance.useController) //Use controller
            {
                CatchingProgress += Time.deltaTime;

                // With TimeBetweenAnimations at 1.5, Shake fires once progress passes 1.5, again
                // past 3.0, and so on.
                if (CatchingProgress - _lastAnimationStartedTime > TimeBetweenAnimations)
                {
                    _floaterAnimator.SetTrigger("Shake");
                    _lastAnimationStartedTime = CatchingProgress;
                }
            }
        }

        // Checked every frame, outside the overlap test.
        if (CatchingProgress > TIME_REQUIRED_CATCH)
        {
            CatchSomething();
        }
    }

    /// <summary>
    /// Overlap test on local positions: all four comparisons must hold. The x extents both use the
    /// floater's width, while y uses the floater's and fish's heights.
    /// </summary>
    private bool IsNearFish()
    {
        if (_fishRect.localPosition.x < _floaterRect.localPosition.x + _floaterRect.rect.width)
        {
            if (_fishRect.localPosition.x + _floaterRect.rect.width > _floaterRect.localPosition.x)
            {
                if (_fishRect.localPosition.y < _floaterRect.localPosition.y + _floaterRect.rect.height)
                {
                    if (_fishRect.localPosition.y + _fishRect.rect.height > _floaterRect.localPosition.y)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
