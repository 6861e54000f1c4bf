/*
 * Keeps a TextMeshPro label in step with the current language through LocalisationService.
 * Initialise runs once, either on Awake or, when _willInitialiseOnGameLoaded is set, on game load.
 * It caches the TextMeshProUGUI, records its font and bold flag, and subscribes to language
 * changes. Each UpdateText passes the component to LocalisationService.UpdateUI, and restores the
 * recorded font if none is left afterwards.
 */
using PRIBEVAN;
using PRIBEVAN.Localisation;
using TMPro;
using UnityEngine;

public class TextMeshProLocalisationFontListener : ManagedBehaviour, ILocalisedUI
{
    [SerializeField]
    private bool _willInitialiseOnGameLoaded;

    /// <summary>
    /// Logs when read before initialisation but still returns the field, which is null at that
    /// point.
    /// </summary>
    public TextMeshProUGUI TextMeshGUI
    {
        get
        {
            if (!_isInitialised)
            {
                Log.Error("Localisation", gameObject.name + " component is not initialised", gameObject);
            }

            return _textMesh;
        }
    }

    private TextMeshProUGUI _textMesh;
    private bool _isInitialised;
    
    public TMP_FontAsset OriginalFontAsset { get; set; }
    public FontStyles OriginalBoldValue { get; set; }
    
    protected override void OnAwake()
    {
        base.OnAwake();
        if (_willInitialiseOnGameLoaded)
        {
            return;
        }
        
        Initialise();
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        if (_willInitialiseOnGameLoaded)
        {
            Initialise();
        }

        UpdateText();
    }

    private void Initialise()
    {
        if (_isInitialised)
        {
            return;
        }
        
        // Marked as initialised before the component lookup, so a missing TextMeshProUGUI is
        // reported once and never retried.
        _isInitialised = true;
        _textMesh = GetComponent<TextMeshProUGUI>();
        if (_textMesh == null)
        {
            Log.Warn("Localization",$"Unable to find TextMeshPro component connected to {name}", gameObject);
            return;
        }
        
        OriginalFontAsset = _textMesh.font;
        // Keeps only the Bold bit of the style, so the stored value is either Bold or Normal.
        OriginalBoldValue = _textMesh.fontStyle & FontStyles.Bold;
        
        // Removing the handler first ensures it is registered at most once.
        LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
        LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
    }
    
    

    private void LanguageUpdated()
    {
        UpdateText();
    }

    protected override void OnRegister()
    {
        Game.Register<TextMeshProLocalisationFontListener>(this, false);
        base.OnRegister();
    }

    [ContextMenu("Update Text")]
    public void UpdateText()
    {
        LocalisationService.UpdateUI(this);

        if (TextMeshGUI.font == null)
        {
            TextMeshGUI.font = OriginalFontAsset;
        }
    }
    
    
    #region Unity MonoBehaviour functions

    /// <summary>
    /// With deferred initialisation nothing is refreshed here; the first refresh waits for game
    /// load.
    /// </summary>
    void OnEnable()
    {
        if (!_willInitialiseOnGameLoaded)
        {
            UpdateText();
        }
    }

    #endregion
    
    public string LocalisationKey => null;
}
