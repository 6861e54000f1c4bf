/*
 * Runs one crafting step for a CraftingItem. UpdateGameItem stores the item. If the item is not
 * finished, UpdateBakingItems sets its destination inventory, loads the sprites for the current
 * and next progress stages, picks the crafting sound and spawns particles, which starts that
 * sound. UpdateCfartingStatus then stops the sound, can rerun the Craft activity, and advances the
 * item's progress. For items that produce several results, it also shows the sprite of the item
 * named by the LastCraftedItem global property. Every step reads the stored item, so
 * UpdateGameItem must run first.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using Audio;
using _jalbeRen.TACoreUtils.Achievements;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;

public class ActivityCraft : ManagedBehaviour
{
    /// <summary>
    /// Compared with "Craft" in UpdateCfartingStatus to decide whether the activity is run again.
    /// </summary>
    [Activity]
    [SerializeField]
    private string _activityName;

    private readonly Vector3 _particlesLocalScaleScale = new Vector3(1.3f, 1.3f, 1f);

    private readonly Vector3 _particlesGlobalPosition = new Vector3(184.6f, 191.3f, 0f);

    private readonly Vector3 _particlesLocalPosition = new Vector3(-11f, -136.7f, 0f);

    [SerializeField] private ImageReplacementProgress _imageReplacementProgress;

    [SerializeField] private ItemDisplay _itemDisplay;

    [SerializeField] private ParticlesCommand _particlesCommand;

    [SerializeField] private Transform _particlesParentTransform;

    /// <summary>
    /// Passed to SetDestinationInventory before each step; the attribute lets it stay unset.
    /// </summary>
    [Inventory(AllowNull = true)]
    [SerializeField] private string _inventoryName;


    private Sprite _sprite;

    private GameObject _particleSystem;

    /// <summary>
    /// The live particle instance, destroyed before the next one is spawned.
    /// </summary>
    private GameObject _gameObject;

    private string _craftingSound;

    private CraftingItem _craftingIngredientItem;

    public void UpdateGameItem(GameItem item)
    {
        _craftingIngredientItem = item as CraftingItem;
        if (_craftingIngredientItem == null)
        {
            Log.Error("ActivityBake",
                "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem");
            return;
        }
    }

    public void UpdateBakingItems()
    {
        if (_imageReplacementProgress == null || _itemDisplay == null)
        {
            Log.Error("ActivityBake", "Not all required components are properly set up");
            return;
        }

        // Cleared before the checks below, so a failed call still leaves the progress display
        // reset.
        _imageReplacementProgress.ForceReset();


        string name = _itemDisplay.GameItem.Name;
        if (_craftingIngredientItem == null)
        {
            Log.Error("ActivityBake", "Food Ingredient not set up on the game item rules - " + name);
            return;
        }

      

        // Holds exactly two entries, the current then the next stage sprite, added without a null
        // check.
        List<Sprite> list = new List<Sprite>();
        // A finished item skips the sprites, the sound and the particles, and only logs an error.
        if (!_craftingIngredientItem.IsFinished())
        {

            _craftingIngredientItem.SetDestinationInventory(_inventoryName);
            list.Add(SimpleResourceHandler.LoadAsset<Sprite>(_craftingIngredientItem.GetCurrentProgressResource(), this.gameObject));
            list.Add(SimpleResourceHandler.LoadAsset<Sprite>(_craftingIngredientItem.GetNextProgressResource(), this.gameObject));
            
            // This sound is started by SetUpParticleSystem and stopped by UpdateCfartingStatus.
            _craftingSound = _craftingIngredientItem.PickupSFX;

            if (list.Count > 0)
            {
                _imageReplacementProgress.UpdateImages(list);
            }

            // A missing prefab path gives null, so neither the particles nor the craft sound
            // start.
            _particleSystem = Resources.Load<GameObject>(_craftingIngredientItem.CraftingParticles);
            if (_particleSystem != null)
            {
                if (_gameObject != null)
                {
                    Destroy(_gameObject);
                    _gameObject = null;
                }

                AbstractParticleColors particleColors = null;
                if (!string.IsNullOrEmpty(_craftingIngredientItem.OverrideParticleColors))
                {
                    particleColors =
                        Resources.Load<AbstractParticleColors>(_craftingIngredientItem.OverrideParticleColors);
                }

                SetUpParticleSystem(particleColors);
            }
        }
        else
        {
            Log.Error("Crafting: ", "There is problem with the Progress Image Resources, please check");
        }
    }

    public void PlayCraftSound()
    {
        if (!string.IsNullOrEmpty(_craftingSound))
        {
            AudioManager.Controller.PlayAudioEvent(_craftingSound);
           
        }
    }
    public void StopCraftSound()
    {
        if (!string.IsNullOrEmpty(_craftingSound))
        {
            AudioManager.Controller.StopAudioEvent(_craftingSound);
        }
    }
    private void SetUpParticleSystem(AbstractParticleColors particleColors = null)
    {
        _gameObject = Instantiate(_particleSystem, _particlesGlobalPosition, Quaternion.identity);
        if (_gameObject != null)
        {
            _gameObject.name = "CurrentCraftingParticleSystem";
            // Without a configured parent, the nearest MultiScenePanel on this object or its
            // ancestors is used.
            if (_particlesParentTransform != null)
            {
                _gameObject.transform.parent = _particlesParentTransform;
            }
            else
            {
                _gameObject.transform.parent = GetComponentInParent<MultiScenePanel>().transform;
            }

            PlayCraftSound();

            

            _gameObject.transform.localScale = _particlesLocalScaleScale;
            // Set after reparenting, so this position is relative to the chosen parent and
            // replaces the spawn position.
            _gameObject.transform.localPosition = _particlesLocalPosition;


            ParticleSystem spawnedParticles = _gameObject.GetComponent<ParticleSystem>();
            if (_particleSystem != null)
            {
                _particlesCommand.ForceReplaceCurrentParticleSystem(spawnedParticles);
            }

            if (particleColors != null)
            {
                _particlesCommand.ReplaceParticleColor(particleColors);
            }
        }
    }

    /// <summary>
    /// Ends a crafting step. It stops the sound, optionally reruns the activity, and advances the
    /// item's progress. For items that create several results, it then swaps the progress image to
    /// the last crafted item.
    /// </summary>
    public void UpdateCfartingStatus()
    {
        StopCraftSound();
        // This is the same object as the field, so CreatesMultipleItems below sees the state after
        // IncrementProgress.
        var CurrentactivityIngredient = _craftingIngredientItem;

        // play running activity if crafting
        if (_activityName == "Craft")
        {

            ActivityService.Instance.RunActivity(_activityName);
        }


        _craftingIngredientItem.IncrementProgress();
        
        // Defaults to empty, and an empty name skips the sprite swap below.
        string lastCraftedItem = AbstractGameProperties<GlobalProperties>.Get<string>("LastCraftedItem", "");

        if (CurrentactivityIngredient.CreatesMultipleItems() && lastCraftedItem != "")
        {
            // Looks up the crafted result by name in the game rules; an unknown name logs an error
            // and stops.
            GameItem gameItem = GameRules<MyChildRules>.Get<GameItem>(lastCraftedItem);
            if (gameItem == null)
            {
                Log.Error("GameItem",
                    "Was unable to get valid GameItem by name " + lastCraftedItem + ", which was meant to be crafted from " +
                    _craftingIngredientItem.Name);
                return;
            }
            Sprite sprite = SimpleResourceHandler.LoadAsset<Sprite>(gameItem.GetResource(), this.gameObject);
            if (sprite == null)
            {
                Log.Error("Crafting",
                    string.Format(
                        "Unable to load sprite for crafted item {0} with resource {1}, coming from crafting ingredient {2}",
                        gameItem, gameItem.GetResource(), _craftingIngredientItem.Name));
            }

            // Assigned directly to the Image on the progress object, whether or not the sprite
            // loaded.
            _imageReplacementProgress.GetComponent<Image>().sprite = sprite;
        }

        

    }

}
