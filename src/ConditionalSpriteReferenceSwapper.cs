/*
 * Sets an Image's sprite from an ImageSpritesheetReference loaded from Resources, chosen by
 * testing one global property against a list of conditions. Initialize turns each entry's value
 * into a condition built from _propertyName and the shared _condition operator. EvaluateConditions
 * tests the entries in list order and loads the sprite of the first match. With automatic
 * execution the component listens for property changes and evaluates once the game loads;
 * otherwise it evaluates only through Run. OnDestroy removes the listener.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

public class ConditionalSpriteReferenceSwapper : CommandBehaviour
{
 
    [Serializable]
    public class ConditionsSpriteStuff
    {
        [SerializeField]
        public GamePropertyConditionalValue value;
        [SerializeField]
        public int imageIndex;
        [SerializeField]
        public string resource;
        [HideInInspector]
        public GamePropertyCondition condition;
    }
    
    [SerializeField]
    [Tooltip("If false, has to be executed throug external command")]
    private bool _automaticExecution = true;
    [SerializeField] private List<ConditionsSpriteStuff> _conditionalSprites;

    public Image image;

    [Space]
    [MenuMethod("Refresh")]
    [GlobalProperty]
    [SerializeField]
    private string _propertyName;
    
    
    
    
    
    [SerializeField]
    private ConditionalOperator _condition;
    
    /// <summary>
    /// Set once the conditions are built. It stays false while _condition is None, so every later
    /// evaluation tries Initialize again.
    /// </summary>
    private bool _initialized;
    
    
    private string _name;
    public override string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }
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
        // Property listeners are plain delegates, so a destroyed swapper is taken off its property.
        GlobalProperties.Deregister(_propertyName, OnPropertyUpdated);
    }

    /// <summary>
    /// False when the list is null or empty (which is logged) or when any entry has no resource
    /// path.
    /// </summary>
    public bool IsValid()
    {
        if (_conditionalSprites.IsNullOrEmpty())
        {
            Log.Error($"ConditionalSpriteLoader {name} does not have any conditions set up");
            return false;
        }
        
        foreach (var sprite in _conditionalSprites)
        {
            if (string.IsNullOrEmpty(sprite.resource))
            {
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
    /// Conditions are built only once. While the operator is None nothing is built and _initialized
    /// stays false.
    /// </summary>
    private void Initialize()
    {
        if (_initialized)
        {
            return;
        }

        if (_condition == ConditionalOperator.None)
        {
            return;
        }

        foreach (var state in _conditionalSprites)
        {
            state.condition = GamePropertyConditionalValue.CreateConditional(_propertyName, _condition, state.value);
        }
        
        _initialized = true;
    }
    
    private void OnPropertyUpdated(GameProperty arg0)
    {
        EvaluateConditions();
    }


    /// <summary>
    /// The first match wins. With three entries where both the second and third conditions hold,
    /// only the second entry's sprite is loaded. When nothing matches, the image keeps its current
    /// sprite.
    /// </summary>
    private void EvaluateConditions()
    {
        if (!_initialized)
        {
            Initialize();
        }

        foreach (var state in _conditionalSprites)
        {
            bool isMatchesCondition = GlobalProperties.Evaluate(_propertyName, state.condition);

            if (!isMatchesCondition)
            {
                continue;
            }


            LoadAndSwapImage(state.resource, state.imageIndex);
            
            return;
        }

    }
    
    /// <summary>
    /// Logs and returns when nothing loads at the path. Otherwise it assigns the sprite at index,
    /// shows the image and then releases the reference asset through Resources.UnloadAsset.
    /// </summary>
    public void LoadAndSwapImage(string resource, int index)
    {
        ImageSpritesheetReference sreference = Resources.Load<ImageSpritesheetReference>(resource);

        if (sreference == null)
        {
            Log.Error($"Unable to load ImageSpritesheetReference @ \"{resource}\"", gameObject);
            
            return;
        }

        image.sprite = sreference.GetSpriteAtIndex(index);
        image.enabled = true;

        Resources.UnloadAsset(sreference);
    }
    
    /// <summary>
    /// Passes the image to SimpleResourceHandler to mark its sprite for unloading, then hides the
    /// image.
    /// </summary>
    public void UnloadImage()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
        image.enabled = false;
    }
    /// <summary>
    /// The only way to evaluate when automatic execution is off; it also forces a re-evaluation
    /// otherwise.
    /// </summary>
    public override void Run()
    {
        EvaluateConditions();
    }
}
