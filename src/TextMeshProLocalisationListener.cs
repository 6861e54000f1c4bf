/*
 * Keeps a TextMeshPro component's text in the current language. Initialise captures the text as
 * authored and, when a key is set, subscribes to the localisation service's language event. Each
 * update sets right-to-left for Arabic, forces kerning for Hindi and swaps in the looked-up text.
 * Initialisation runs in OnAwake, or waits for OnGameLoaded when _willInitialiseOnGameLoaded is
 * set.
 */
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

public class TextMeshProLocalisationListener : ManagedBehaviour, ILocalised, ILocalisedUI
{
	[SerializeField] private string	_localisationKey;
	/// <summary>
	/// When set, OnAwake does nothing and the first OnGameLoaded initialises instead.
	/// </summary>
	[SerializeField] private bool	_willInitialiseOnGameLoaded;
	/// <summary>
	/// Text as authored, captured once; every update passes it with the key to the dialogue lookup.
	/// </summary>
	private string					_originalText;

	public string LocalisationKey => _localisationKey;

	private TMP_Text					_tmpText;
	private TextMeshProUGUI				_textMesh;
	public TextMeshProUGUI TextMeshGUI
	{
		get
		{
			if (!_isInitialised)
			{
				Log.Error("Localisation", $"{_localisationKey} component is not initialised", gameObject);
			}
			return _textMesh;
		}
	}

	public TMP_FontAsset OriginalFontAsset { get; set; }
	public FontStyles OriginalBoldValue { get; set; }
	public bool OriginalEnableKerning { get; set; }

	[SerializeField]
	bool _announceTextUpdated;

	public UnityEvent OnTextUpdated = new UnityEvent();

	[SerializeField]
	bool _forceLocalisationLoadOnAwake;

	[SerializeField, FormerlySerializedAs("_skipGameLoaded")]
	private bool 						_skipGameLoadedTextChange;
	private bool 						_isInitialised;

	protected override void OnAwake()
	{
		base.OnAwake();

		if (_willInitialiseOnGameLoaded)
		{
			return;
		}

		GetComponentsIfNecessary();

		Initialise();
		if (_forceLocalisationLoadOnAwake)
		{
			LanguageUpdated();
		}
		CheckArabicLanguage();
	}

	void GetComponentsIfNecessary()
	{
		// Lookup repeats while either cached reference is missing, and each lookup that finds
		// TMP_Text records its current font, bold and kerning as the originals.
		if( _tmpText == null || _textMesh == null )
		{
			_tmpText = GetComponent<TMP_Text>();
			_textMesh = GetComponent<TextMeshProUGUI>();

			if ((_tmpText == null))
			{
				Log.Warn("Localization", "Unable to find TextMeshPro component connected to " + this.name, this.gameObject);
				return;
			}
			OriginalFontAsset = _tmpText.font;
			// Only the bold bit is kept, so Bold|Italic is stored as Bold.
			OriginalBoldValue = _tmpText.fontStyle & FontStyles.Bold;
			OriginalEnableKerning = _tmpText.enableKerning;
		}
	}

	protected override void OnGameLoaded()
	{
		base.OnGameLoaded();

		if (_willInitialiseOnGameLoaded)
		{
			Initialise();
		}

		// With this set, text stays as authored at game load and changes only on later language
		// updates.
		if (_skipGameLoadedTextChange)
		{
			return;
		}

		LanguageUpdated();
	}

	private void Initialise()
	{
		if (_isInitialised)
		{
			return;
		}

		GetComponentsIfNecessary();

		_isInitialised = true;
		Log.ErrorIf("Localisation", (_textMesh == null), "Unable to find text mesh pro component", gameObject);
		_originalText = _tmpText.text;

		if (string.IsNullOrEmpty(LocalisationKey))
		{
			return;
		}

		LocalisationService.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
		LocalisationService.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
	}

	private void LanguageUpdated()
	{
		CheckArabicLanguage();
		CheckHindiLanguage();
		UpdateText();
	}

	void CheckArabicLanguage()
	{
		if (LocalisationService.GetLanguage().Equals("Arabic", StringComparison.OrdinalIgnoreCase))
		{
			_tmpText.isRightToLeftText = true;
		}
		else
		{
			_tmpText.isRightToLeftText = false;
		}
	}

	void CheckHindiLanguage()
	{
		if (LocalisationService.GetLanguage().Equals("Hindi", StringComparison.OrdinalIgnoreCase))
		{
			_tmpText.enableKerning = true;
		}
		else
		{
			// Non-Hindi languages restore the kerning captured from the component.
			_tmpText.enableKerning = OriginalEnableKerning;
		}
	}

	protected override void OnRegister()
	{
		Game.Register(this, false);

		base.OnRegister();
	}

	[ContextMenu("Update Text")]
	public void UpdateText()
	{
		// If the key is missing, text, font and event are all left as they are.
		if (LocalisationService.HasKey(LocalisationKey, true))
		{
			_tmpText.text = DialogueService.Instance.GetGameData(_originalText, LocalisationKey);
			LocalisationService.UpdateUI(this);

			// Falls back to the captured font when none is set after the update.
			if ( _tmpText.font == null )
			{
				_tmpText.font = OriginalFontAsset;
			}

			if ( _announceTextUpdated && OnTextUpdated != null )
			{
				OnTextUpdated.Invoke();
			}
		}
	}

	void OnEnable()
	{
		if ( _willInitialiseOnGameLoaded )
		{

		}
	}
}
