/*
 * Shows or hides an animal feeding panel and runs the feeding activity. On game load it listens
 * for changes to the spawn-day property and to the inventory, and both feed into
 * ConditionsUpdated, which shows the panel only on the spawn day and only while the player lacks
 * _itemName. RunActivity starts the activity, locks the button, fires the "before" prompt and
 * plays a timed crossfade. When the last fade completes, the item is added and the "after" prompt
 * runs, so the inventory check then fails on the next evaluation.
 */
using System.Collections;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class AnimalActivityController : AbstractPanel
{
    [SerializeField, GlobalProperty(typeof(int))]
    protected string _animalSpawnDayProperty;

    [SerializeField]
    protected Animal _animal;

    [SerializeField, GameItem]
    protected string _itemName;

    // Backing variable storage, accessed in lazy getter
    protected GameInventory _inventory;

    [SerializeField]
    [Live2DMotion(ShowInContext = "Motion")]
    protected string motionValue;

    [SerializeField]
    protected Button _activityButton;

    [SerializeField]
    private float _delay;

    [SerializeField]
    private CanvasGroup _animalIdle;

    [SerializeField]
    private CanvasGroup _animalEating;

    /// <summary>
    /// Looks up the "PlayerInventory" rule on first access and caches it, so later reads skip the
    /// lookup.
    /// </summary>
    public GameInventory Inventory
    {
        get
        {
            if (_inventory == null)
            {
                _inventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
            }

            return _inventory;
        }
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        // Both listeners are registered before the first ConditionsUpdated call, so later changes
        // re-run the same check that sets the initial state.
        GlobalProperties.Register(_animalSpawnDayProperty, OnConditionalPropertyUpdated);
        Inventory.Register(ConditionsUpdated);
        ConditionsUpdated();
    }

    private void OnConditionalPropertyUpdated(GameProperty arg0)
    {
        ConditionsUpdated();
    }

    private bool TimePropertyPasses()
    {
        // An unset spawn-day property reads as 0, so it passes only when the game day is also 0.
        return Singleton<GameTimeService>.Instance.Day == GlobalProperties.Get<int>(_animalSpawnDayProperty, 0);
    }

    private bool ConditionalInventoryPasses()
    {
        return !Inventory.HaveItem(_itemName);
    }

    private void ConditionsUpdated()
    {
        // For example, with a spawn day of 5, a current day of 5 and the item not held, the panel
        // is enabled; on day 6, or once the item is held, it is disabled.
        if (ConditionalInventoryPasses() && TimePropertyPasses())
        {
            Enable();
        }
        else
        {
            Disable();
        }
    }

    public virtual void RunActivity()
    {
        Singleton<ActivityService>.Instance.RunActivity("AnimalEncounter");
        // Only the button component is disabled, so repeated clicks cannot start a second
        // coroutine while this one runs.
        _activityButton.enabled = false;
        StartCoroutine(AnimalActivity());
        RunPromptForAnimal(true);
    }

    /// <summary>
    /// Example timeline with _delay = 2: the idle image fades out from t=0, eating fades in at 2,
    /// Motion is set at 3, eating starts fading out at 4.5, and the item is granted when that fade
    /// completes at 6.
    /// </summary>
    private IEnumerator AnimalActivity()
    {
        _animalIdle.DOFade(0f, 1.5f);

        yield return new WaitForSeconds(_delay);
        _animalEating.DOFade(1f, 1.5f);

        yield return new WaitForSeconds(1f);
        GlobalProperties.Set("Motion", motionValue);

        yield return new WaitForSeconds(1.5f);
        // The item and the closing prompt are given inside the tween's OnComplete callback, so
        // they wait for the fade to finish rather than for the coroutine.
        _animalEating.DOFade(0f, 1.5f).OnComplete(() =>
        {
            Inventory.AddItem(_itemName);
            RunPromptForAnimal(false);
        });

        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Maps the animal and phase to a prompt named "FeedingBefore&lt;Animal&gt;" or
    /// "FeedingAfter&lt;Animal&gt;". An animal not listed below only logs a warning.
    /// </summary>
    protected void RunPromptForAnimal(bool isAtStartOfActivity)
    {
        Log.Warn(Log.LogVerbosity.Low, "Activity", "Attempting to run prompt for animal " + _animal + " at " + (isAtStartOfActivity ? "start" : "end") + " of activity");
        
        switch (_animal)
        {
            case Animal.Deer:
                if (isAtStartOfActivity)
                {
                    GameManager.Instance.TryRunPrompt("FeedingBeforeDeer");
                }
                else
                {
                    GameManager.Instance.TryRunPrompt("FeedingAfterDeer");
                }
                break;
            case Animal.Fox:
                if (isAtStartOfActivity)
                {
                    GameManager.Instance.TryRunPrompt("FeedingBeforeFox");
                }
                else
                {
                    GameManager.Instance.TryRunPrompt("FeedingAfterFox");
                }

                break;
            case Animal.Heron:
                if (isAtStartOfActivity)
                {
                    GameManager.Instance.TryRunPrompt("FeedingBeforeHeron");
                }
                else
                {
                    GameManager.Instance.TryRunPrompt("FeedingAfterHeron");
                }

                break;
            case Animal.Squirrel:
                if (isAtStartOfActivity)
                {
                    GameManager.Instance.TryRunPrompt("FeedingBeforeSquirrel");
                }
                else
                {
                    GameManager.Instance.TryRunPrompt("FeedingAfterSquirrel");
                }
                break;
            case Animal.Ducks:
                if (isAtStartOfActivity)
                {
                    GameManager.Instance.TryRunPrompt("FeedingBeforeDucks");
                }
                else
                {
                    GameManager.Instance.TryRunPrompt("FeedingAfterDucks");
                }
                break;
            default:
                Log.Warn(Log.LogVerbosity.Low, "Activity", "Unhandled switch for animal " + _animal);
                break;
        }
    }
}
