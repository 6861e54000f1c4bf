/*
 * Drives a pulsing highlight on UI images and an optional Glow object, switched on and off from
 * game state. Subclasses call Initialize once the game is loaded. OnInitialize checks the settings
 * and targets, builds a flash material and subscribes OnGameStateUpdated to activity, game-time
 * and navigation-path changes. Each update asks the subclass's IsInteractable and IsMandatory
 * whether to call StartMandatoryPulse or StopMandatoryPulse. Those swap the images between the
 * flash and original materials, play or rewind a looping DOTween sequence on _FlashAmount, toggle
 * Glow and fire the matching UnityEvent, with _isPlaying keeping repeated calls harmless.
 */
using System.Collections.Generic;
using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Activity = Lantaro.MyChild.Model.Activity;
using Navigation = Lantaro.MyChild.Navigation;
using NavigationActivity = Lantaro.MyChild.Model.NavigationActivity;

public abstract class BaseIndicator : ManagedBehaviour
{
    public List<Image> images;
    [SerializeField]
    protected IndicatorSettings _indicatorSettings;

    /// <summary>
    /// When false, being interactable is enough to pulse; when true the subclass's IsMandatory must
    /// also hold.
    /// </summary>
    [SerializeField]
    protected bool _mustBeMandatory = true;
    
    public GameObject Glow;

    /// <summary>
    /// Invoked each time the pulse starts; OnDisable below is invoked each time it stops, including
    /// the forced stop during initialisation.
    /// </summary>
    [SerializeField]
    protected UnityEvent OnEnable;
    
    [SerializeField]
    protected UnityEvent OnDisable;
    
    protected Shader _shader;
    protected Material _originalMaterial;
    protected Material _glowMaterial;
    protected Activity _activity;
    /// <summary>
    /// True from StartMandatoryPulse until the next StopMandatoryPulse; both methods check it to
    /// ignore repeated requests.
    /// </summary>
    private bool _isPlaying = false;
    protected bool _isGlowing = true;
    
    private Sequence _tweenSequence;

    #region Abstracts
    
    protected abstract bool IsMandatory();
    protected abstract bool IsInteractable();

    #endregion
    
    
    protected override void OnAwake()
    {
        base.OnAwake();
    }

    /// <summary>
    /// Sets enabled from the result of OnInitialize, so any failed check leaves the component
    /// disabled.
    /// </summary>
    protected void Initialize()
    {
        enabled = OnInitialize();
    }
    
    protected override void OnGameLoaded()
    {
        AbstractGameEventService<GameEventService>.AddListener("Utility/OutOfTimeWarning", OutOfTimeWarningFired);

        base.OnGameLoaded();
    }

    /// <summary>
    /// While pulsing, the warning restarts the flash cycle from its first ramp; idle indicators
    /// ignore it.
    /// </summary>
    private void OutOfTimeWarningFired()
    {
        
        if (_isPlaying)
        {
            if (_tweenSequence != null)
            {
                _tweenSequence.Restart(true);
            }
        }
    }

    /// <summary>
    /// Fails when no settings are assigned, or when there is neither an image nor a Glow object.
    /// When images exist, the first image's material is kept as the one restored to every image
    /// when the pulse stops.
    /// </summary>
    protected virtual bool OnInitialize()
    {
        if (_indicatorSettings == null)
        {
            Log.Error("Indicator", "Indicator " + name +
                                   " doesn't have a IndicatorSettings object assigned. Disabling self",
                gameObject);

            enabled = false;
            return false;
        }

        if (images.Count <= 0 && Glow == null)
        {
            Log.Error("Indicator", "Indicator " + name + 
                                   " does not have any images to affect or glowing objects to manipulate. Disabling self",
                      gameObject);

            enabled = false;
            return false;
        }

        if (images.Count > 0)
        {
            // The first image's material is the one restored later, so a missing image or material
            // fails initialisation here.
            if (images[0] == null || images[0].material == null)
            {
                Log.Error($"I have an issue with base indicator", this.gameObject);
                return false;
            }
            
            _originalMaterial = images[0].material;
            CreateMaterial();
        }

        _indicatorSettings.OnValuesChanged.AddListener(OnSettingsChanged);
        // Forced because _isPlaying starts false. It puts the images on the original material,
        // hides Glow and fires OnDisable before the first state update.
        StopMandatoryPulse(true);
        ActivityService.Instance.OnMandatoryActivitiesUpdated.AddListener(OnGameStateUpdated);
        GameTimeService.Instance.OnGameTimeChanged.AddListener(OnGameStateUpdated);
        NavigationService.Instance.OnPathUpdated.AddListener(OnGameStateUpdated);
        return true;
    }

    private void OnPlaceUpdated(GameProperty arg0)
    {
        OnGameStateUpdated();
    }
    
    /// <summary>
    /// Pulses when the target is interactable and either _mustBeMandatory is off or IsMandatory
    /// holds; every other case stops it. For example, an interactable but non-mandatory target with
    /// _mustBeMandatory on reaches StopMandatoryPulse(false).
    /// </summary>
    protected void OnGameStateUpdated()
    {
        // Updates that arrive before all services are loaded are ignored.
        if (!ServiceManager.Instance.IsLoaded)
        {
            return;
        }
        
        
        if (IsInteractable())
        {
            if (!_mustBeMandatory)
            {
                StartMandatoryPulse();
                return;
            }
            if (IsMandatory())
            {
                StartMandatoryPulse();
                return;
            }
        }

        StopMandatoryPulse(false);
    }
   
    public virtual bool CanInteract()
    {
        return false;
    }

    /// <summary>
    /// True when each non-null image uses the flash shader; an empty list also gives true.
    /// </summary>
    private bool TargetImagesHasCorrectMaterial()
    {
        Shader shader = Shader.Find("Sprites/DefaultColorFlash");

        for (int i = 0; i <= images.Count - 1; i++)
        {
            if (images[i] != null)
            {
                if (images[i].material.shader != shader)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a fresh material on the flash shader tinted with the settings' flash colour; its
    /// _FlashAmount is what the tween animates.
    /// </summary>
    private void CreateMaterial()
    {
        _shader = Shader.Find("Sprites/DefaultColorFlash");
        
        _glowMaterial = new Material(_shader);
        _glowMaterial.SetColor("_FlashColor", _indicatorSettings.flashColor);
    }

    private void AssignMaterialToImages(Material material)
    {
        for (int i = 0; i <= images.Count - 1; i++)
        {
            images[i].material = material;
        }
    }

    /// <summary>
    /// False before services load or while the settings are inactive; the inactive case also hides
    /// Glow.
    /// </summary>
    protected bool CanRun()
    {
        if (!ServiceManager.Instance.IsLoaded)
        {
            return false;
        }

        if (_indicatorSettings.isActive == false)
        {
            DisableGlow();

            return false;
        }

        return true;
    }

    /// <summary>
    /// One cycle ramps _FlashAmount from its current value to flashAmount over speed seconds, back
    /// to 0 over speed seconds, then waits delayBetweenFlash. With speed 0.5 and a delay of 1, a
    /// cycle lasts 2 seconds. It loops forever and is not auto-killed, so Rewind and Restart can
    /// reuse it. Rewinding or killing it sets the value back to 0.
    /// </summary>
    private void SetupTweenSequence()
    {
        _tweenSequence = DOTween.Sequence();

        var mainTween = DOTween.To(() => _glowMaterial.GetFloat("_FlashAmount"),
            value => { _glowMaterial.SetFloat("_FlashAmount", value); }, _indicatorSettings.flashAmount,
            _indicatorSettings.speed);

        var resetTween = DOTween.To(() => _glowMaterial.GetFloat("_FlashAmount"),
            value => { _glowMaterial.SetFloat("_FlashAmount", value); }, 0, 
            _indicatorSettings.speed);

        _tweenSequence.Join(mainTween)
                      .Append(resetTween)
                      .AppendInterval(_indicatorSettings.delayBetweenFlash)
                      .SetLoops(-1)
                      .SetAutoKill(false)
                      .OnRewind(() => { _glowMaterial.SetFloat("_FlashAmount", 0); })
                      .OnKill(() => { _glowMaterial.SetFloat("_FlashAmount", 0); });
    }

    /// <summary>
    /// The sequence is rebuilt before the material. The tween lambdas read the _glowMaterial field
    /// on every step, so they then drive the new material.
    /// </summary>
    private void OnSettingsChanged()
    {
        ReCreateTweenSequence();
        CreateMaterial();
    }
    
    /// <summary>
    /// Does nothing when no sequence has been built yet. Otherwise it replaces the sequence and
    /// resumes playback only if the old one was playing.
    /// </summary>
    private void ReCreateTweenSequence()
    {
        if (_tweenSequence == null)
        {
            return;
        }
        
        bool isPlaying = _tweenSequence.IsPlaying();
        _tweenSequence.Kill();
        _tweenSequence = null;

        SetupTweenSequence();

        if (isPlaying)
        {
            _tweenSequence.Play();
        }
    }
    
    /// <summary>
    /// Returns early while already pulsing, so repeated state updates do not rebuild the sequence
    /// or re-fire OnEnable.
    /// </summary>
    protected void StartMandatoryPulse()
    {
        if (_isPlaying)
        {
            return;
        }
        
        EnableGlow();
        EnableImageTween();
        AssignMaterialToImages(_glowMaterial);

        OnEnable?.Invoke();
        
        _isPlaying = true;
    }

    protected void EnableGlow()
    {
        SetGlowState(true);
    }
    
    /// <summary>
    /// Without a Glow object nothing changes, including _isGlowing.
    /// </summary>
    private void SetGlowState(bool state)
    {
        if (Glow == null)
        {
            return;
        }
        Glow.SetActive(state);
        _isGlowing = state;
    }
    
    /// <summary>
    /// Builds a new sequence on every start. It is skipped when there are no images, since the
    /// sequence only drives their material.
    /// </summary>
    private void EnableImageTween()
    {
        if (images.Count == 0)
        {
            return;
        }
        
        SetupTweenSequence();
        
        _tweenSequence.Play();
    }

    /// <summary>
    /// force runs the stop even when nothing is pulsing, which initialisation relies on.
    /// </summary>
    protected void StopMandatoryPulse(bool force = false)
    {
        if (_isPlaying == false &&
            !force)
        {
            return;
        }
        
        DisableGlow();
        DisableImageTween();
        AssignMaterialToImages(_originalMaterial);
        
        OnDisable?.Invoke();
        
        _isPlaying = false;
    }

    protected void DisableGlow()
    {
        SetGlowState(false);
    }

    /// <summary>
    /// Rewinds rather than kills, so OnRewind returns _FlashAmount to 0 and the sequence stays
    /// reusable.
    /// </summary>
    private void DisableImageTween()
    {
        if (images.Count == 0)
        {
            return;
        }
        
        _tweenSequence?.Rewind(true);
    }
}
