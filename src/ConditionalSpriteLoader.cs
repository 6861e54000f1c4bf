/*
 * Chooses and loads a sprite for a UI Image from the current value of one global property. Each
 * list entry pairs a comparison value with a sprite path. Initialize turns each entry into a
 * condition on the shared property, using the shared operator, and rewrites the entry's path into
 * Resources form. EvaluateConditions checks the entries in list order and applies only the first
 * one that matches. It fires one of two UnityEvents and swaps the sprite. Evaluation runs on game
 * load, on enable, when the property changes, or through Run.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ConditionalSpriteLoader : CommandBehaviour
{
    /// <summary>
    /// Per-entry data. Initialize fills condition from value and overwrites resource in place with
    /// its Resources-form path, so after initialization resource no longer holds the path as it was
    /// entered.
    /// </summary>
    [Serializable]
    public class ConditionsStuff
    {
        [SerializeField]
        public GamePropertyConditionalValue value;
        [SerializeField]
        [AssetPath.Attribute(typeof(Sprite), false)]
        public string resource;
        [HideInInspector]
        public GamePropertyCondition condition;
    }

    [SerializeField]
    private List<ConditionsStuff> _conditionalSprites;

    public Image image;

    [Space]

    [GlobalProperty]
    [MenuMethod("Refresh")]
    [SerializeField]
    private string _propertyName;
    [SerializeField]
    private ConditionalOperator _condition;
    [SerializeField]
    [Tooltip("If true, when gameobject is enabled will auto-execute, provided AutomaticExecution is enabled")]
    private bool _executeOnEnabled;
    [SerializeField]
    private UnityEvent _onKlausActive;
    [SerializeField]
    private UnityEvent _onKarinActive;
    [SerializeField]
    [Tooltip("If false, has to be executed throug external command")]
    private bool _automaticExecution = true;

    /// <summary>
    /// Guards Initialize so that condition creation and the in-place path conversion happen at most
    /// once per instance.
    /// </summary>
    private bool _initialized;
    private string _name;

    public override string Name
    {
        get => _name;
        set => _name = value;
    }

    /// <summary>
    /// When automatic execution is off, no property listener is registered and nothing is evaluated
    /// here, so only Run or ChangeImage updates the image.
    /// </summary>
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        if (!_automaticExecution)
        {
            return;
        }

        GlobalProperties.Register(_propertyName, OnPropertyUpdated);
        EvaluateConditions();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Property listeners are plain delegates, so a destroyed loader is taken off its property.
        GlobalProperties.Deregister(_propertyName, OnPropertyUpdated);
    }

    /// <summary>
    /// Loads every configured sprite through Resources.Load to check it exists. It stops and
    /// returns false at the first entry that fails, or when the list is null or empty.
    /// </summary>
    public bool IsValid()
    {
        if (_conditionalSprites.IsNullOrEmpty())
        {
            Log.Error($"ConditionalSpriteLoader {name} does not have any conditions set up");
            return false;
        }

        foreach (var conditionalSprite in _conditionalSprites)
        {
            if (Resources.Load<Sprite>(AssetPath.ConvertToResourcesPath(conditionalSprite.resource)) == null)
            {
                Log.Error($"ConditionalSpriteLoader {name} has invalid resource path {conditionalSprite.resource}");
                return false;
            }
        }
        return true;
    }

    protected override void OnStart()
    {
        base.OnStart();
        Initialize();
    }

    /// <summary>
    /// Evaluates on enable only when both flags are set, so _executeOnEnabled has no effect while
    /// automatic execution is off.
    /// </summary>
    private void OnEnable()
    {
        if (!_executeOnEnabled)
        {
            return;
        }

        if (!_automaticExecution)
        {
            return;
        }

        EvaluateConditions();
    }

    private void Initialize()
    {
        if (_initialized)
        {
            return;
        }

        // With no operator, Initialize returns without marking itself done. The conditions stay
        // unset, and each later EvaluateConditions call runs Initialize again.
        if (_condition == PRIBEVAN.ConditionalOperator.None)
        {
            return;
        }

        foreach (var item in _conditionalSprites)
        {
            item.condition = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, item.value);
            item.resource = AssetPath.ConvertToResourcesPath(item.resource);
        }

        _initialized = true;
    }

    private void OnPropertyUpdated(GameProperty arg0)
    {
        EvaluateConditions();
    }

    private void EvaluateConditions()
    {
        if (!_initialized)
        {
            Initialize();
        }

        // The first matching entry wins and the loop returns. For example, if entries 0 and 2 both
        // match, only entry 0's event and sprite apply. When nothing matches, the image and events
        // are left untouched.
        foreach (var item in _conditionalSprites)
        {
            
            if (GlobalProperties.Evaluate(_propertyName, item.condition))
            {
                // Compares the condition value's string form to "Karin". Any other matching value
                // fires _onKlausActive instead.
                if(item.condition.Value.ToString() == "Karin")
                {
                    _onKarinActive.Invoke();
                }
                else
                {
                    _onKlausActive.Invoke();
                }
                ChangeImage(item.resource);
                return;
            }
        }
    }

    /// <summary>
    /// Falls back to the Image on this GameObject when none is assigned. The current sprite is
    /// marked for unloading before the new one is loaded. When called from EvaluateConditions,
    /// newResource is already in Resources form.
    /// </summary>
    public void ChangeImage(string newResource)
    {
        if(image == null)
        {
            image = GetComponent<Image>();
        }
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
        SimpleResourceHandler.LoadSpriteForImage(image, newResource);
    }

    public override void Run()
    {
        EvaluateConditions();
    }

    public void Unload()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
    }
}
