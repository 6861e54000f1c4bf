/*
 * Sets an Image's sprite from a list of value/sprite pairs tested against one global property.
 * Initialize builds a condition for each entry from _propertyName, the shared _condition operator
 * and the entry's value. EvaluateConditions walks the list in order and assigns the first matching
 * entry's sprite. With automatic execution the component listens for property changes and
 * evaluates on game load; otherwise it evaluates only through Run. OnDestroy removes the listener.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

public class ConditionalSpriteSwapper : CommandBehaviour
{
 
    [Serializable]
    public class ConditionsSpriteStuff
    {
        [SerializeField]
        public GamePropertyConditionalValue value;
        [SerializeField]
        public Sprite sprite;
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
    /// Stays false while _condition is None, so each evaluation tries Initialize again.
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
    /// False when the list is null or empty (which is logged) or when any entry has no sprite.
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
            if (sprite.sprite == null)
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
    /// The first matching entry in list order decides the sprite. When no entry matches, the
    /// current sprite stays.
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


            ChangeImage(state.sprite);
            
            return;
        }

    }
    
    /// <summary>
    /// Falls back to the Image on the same GameObject when none is assigned, and keeps that lookup
    /// in image.
    /// </summary>
    public void ChangeImage(Sprite newSprite)
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        image.sprite = newSprite;
    }
    
    public override void Run()
    {
        EvaluateConditions();
    }
}
