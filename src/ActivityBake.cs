/*
 * Prepares a baking step for a food ingredient. UpdateGameItem stores the ingredient, and
 * UpdateBakingItems later reads it to load progress sprites into the image replacement progress,
 * pick the bake sound, and spawn a particle prefab under a parent transform. Only one spawned
 * particle object is kept at a time, because each new bake destroys the previous one before
 * instantiating. UpdateGameItem must run first, otherwise UpdateBakingItems logs an error and
 * stops.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using Audio;
using Lantaro.MyChild;
using UnityEngine;

public class ActivityBake : ManagedBehaviour
{
    /// <summary>
    /// Applied after reparenting, so this scale is relative to _particlesParentTransform; z stays
    /// 1.
    /// </summary>
    private readonly Vector3 _particlesLocalScaleScale = new Vector3(1.3f, 1.3f, 1f);

    /// <summary>
    /// Used only as the spawn point for Instantiate. The final placement comes from
    /// _particlesLocalPosition, which is set after reparenting.
    /// </summary>
    private readonly Vector3 _particlesGlobalPosition = new Vector3(184.6f, 191.3f, 0f);

    private readonly Vector3 _particlesLocalPosition = new Vector3(-11f, -136.7f, 0f);

    [SerializeField] private ImageReplacementProgress _imageReplacementProgress;

    [SerializeField] private ItemDisplay _itemDisplay;

    [SerializeField] private ParticlesCommand _particlesCommand;

    [SerializeField] private Transform _particlesParentTransform;


    /// <summary>
    /// The prefab loaded from Resources, not a scene instance; SetUpParticleSystem clones it.
    /// </summary>
    private GameObject _particleSystem;

    /// <summary>
    /// The live particle instance, kept so the next UpdateBakingItems can destroy it before
    /// spawning another.
    /// </summary>
    private GameObject _gameObject;

    private string _bakeSound;

    private FoodIngredientItem _foodIngredientItem;

    public void UpdateGameItem(GameItem item)
    {
        // `as` yields null for any item that is not a FoodIngredientItem, which also clears a
        // previously stored ingredient.
        _foodIngredientItem = item as FoodIngredientItem;
        if (_foodIngredientItem == null)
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

        // The reset runs before the ingredient check, so the progress display is cleared even when
        // the method then stops with an error.
        _imageReplacementProgress.ForceReset();

        string name = _itemDisplay.GameItem.Name;
        if (_foodIngredientItem == null)
        {
            Log.Error("ActivityBake", ("Food Ingredient not set up on the game item rules - " + name));
            return;
        }

        // Stored for PlayBakeSound, which SetUpParticleSystem calls, so the sound only plays when
        // a particle prefab loads.
        _bakeSound = _foodIngredientItem.PickupSFX;
        List<Sprite> list = new List<Sprite>();
        // Sprites that fail to load are skipped, so the list can be shorter than the resource list
        // but keeps its order.
        foreach (string progressImageResource in _foodIngredientItem.ProgressImageResources)
        {
            Sprite item = SimpleResourceHandler.LoadAsset<Sprite>(progressImageResource, base.gameObject);
            if (item != null)
            {
                list.Add(item);
            }
        }


        // With no loaded sprites the images stay as the earlier ForceReset left them.
        if (list.Count > 0)
        {
            _imageReplacementProgress.UpdateImages(list);
        }

        // A missing path gives null, in which case no particles spawn and no bake sound plays.
        _particleSystem = Resources.Load<GameObject>(_foodIngredientItem.BakingParticles);
        if (_particleSystem != null)
        {
            if (_gameObject != null)
            {
                Destroy(_gameObject);
                _gameObject = null;
            }

            AbstractParticleColors particleColors = null;
            if (!string.IsNullOrEmpty(_foodIngredientItem.OverrideParticleColors))
            {
                particleColors = Resources.Load<AbstractParticleColors>(_foodIngredientItem.OverrideParticleColors);
            }

            SetUpParticleSystem(particleColors);
        }

        // Runs whether or not any sprites or particles loaded.
        _foodIngredientItem.Baked();
    }

    /// <summary>
    /// Only resets the progress images; the spawned particle object is left in place.
    /// </summary>
    public void CleanupResources()
    {
        _imageReplacementProgress.ForceReset();
    }

    public void PlayBakeSound()
    {
        if (!string.IsNullOrEmpty(_bakeSound))
        {
            AudioManager.Controller.PlayAudioEvent(_bakeSound);
        }
    }

    /// <summary>
    /// Clones the prefab, names it, plays the bake sound, reparents and places it, then passes its
    /// ParticleSystem to _particlesCommand, followed by the optional color override.
    /// </summary>
    private void SetUpParticleSystem(AbstractParticleColors particleColors = null)
    {
        _gameObject = Instantiate(_particleSystem, _particlesGlobalPosition, Quaternion.identity);
        if (_gameObject != null)
        {
            _gameObject.name = "CurrentBakeParticleSystem";
            PlayBakeSound();
            // Reparenting keeps the world position, so the local scale and position set next
            // determine the final placement.
            _gameObject.transform.parent = _particlesParentTransform;

            _gameObject.transform.localScale = _particlesLocalScaleScale;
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
}
