/*
 * Boot step that checks whether the app should warn about a newer version. If so, it fills a text
 * label with the warning and raises OnOutOfDate instead of finishing. Builds whose product name
 * marks them as dev, beta or test finish at once. The label text is rebuilt whenever remote
 * settings update, combining a localised or fallback format string with the version number and,
 * for severe updates, a remote message in the current language.
 */
using PRIBEVAN.Localisation;
using System;
using PRIBEVAN;
using PRIBEVAN.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class OutOfDateVersionChecker : BootSequencePart, ILocalisedUI
{
	public static bool IsProductionBuild { get; private set; }
	
	const string PlayerPrefsLastPatchWarnedName = "MCL_Last_Version_Warned";

	const string AndroidRemoteName = "GameVersionAndroid";
	const string IOSRemoteName = "GameVersionIOS";
	const string UpdateMessageRemoteName = "GameUpdateMessage";
	const string IsRemoteMessageSevereKey = "GameUpdateMessageSevere";
	
	public UnityEvent OnOutOfDate = new UnityEvent();
	public bool WarnOnlyFirstTimeOutdatedVersion = true;

	[SerializeField]
	string _fallbackWarningMessage = "Version {0} of the game is now available";
	
	string _remoteVersionNumber;
	
	[PRIBEVAN.Utils.Label("Localisation Warning Key")]
	[SerializeField]
	string _localisationKey;
	public string LocalisationKey => _localisationKey;

	[SerializeField] TextMeshProUGUI _textMesh;
	public TextMeshProUGUI TextMeshGUI => _textMesh;

	public TMP_FontAsset OriginalFontAsset => null;
	public TMPro.FontStyles OriginalBoldValue => TextMeshGUI.fontStyle;

	protected override void OnAwake()
	{
		base.OnAwake();

		RemoteSettings.Updated += UpdateWarningText;
	}

	public override void StartSequence()
	{
		base.StartSequence();

		if (IsProductNameAProductionBuild() == false)
		{
			FinishSequence();
			return;
		}

		if (IsLocalVersionOutOfDate() == true)
		{
			ShowOutOfWarningInformation();
			return;
		}

		FinishSequence();
	}
	
	
	/// <summary>
	/// Case-insensitive substring match on the product name, so both "Game Beta" and "Contest"
	/// count as special builds.
	/// </summary>
	static bool IsSpecialBuildType(string specialBuildId) {
		return (Application.productName.IndexOf(specialBuildId, System.StringComparison.OrdinalIgnoreCase) != -1);
	}

	public static bool IsProductNameAProductionBuild()
	{
		return !IsSpecialBuildType("dev") && !IsSpecialBuildType("beta") && !IsSpecialBuildType("test");
	}

	public bool IsLocalVersionOutOfDate()
	{
		if (OnOutOfDate == null)
		{
			Log.Error("VersionChecker", "OnOutOfDate is null, leaving OutOfDateVersionChecker early", null);
			return false;
		}
		
		// System.Version compares components numerically, so 1.2.10 is newer than 1.2.9. A string
		// without 2 to 4 numeric parts throws here.
		Version localVersion = new Version(Application.version);

		string webVersion = GetRemoteVersionNumber();
		
		Version remoteVersion = new Version(webVersion);

		// An outdated build warns every time when the once-only option is off or the severe flag
		// is set. Otherwise, because of short-circuiting, the warned-version record is read and
		// updated only in that last case.
		return localVersion < remoteVersion && (!WarnOnlyFirstTimeOutdatedVersion || 
			RemoteSettings.GetBool(IsRemoteMessageSevereKey) || !HasPlayerBeenWarnedOfLatestVersion(webVersion));
	}

	string GetRemoteVersionNumber() {
		return Application.version;
	}

	bool HasPlayerBeenWarnedOfLatestVersion(string latestVersion)
	{
		if (AppSettings.GetPlayerPref<string>(PlayerPrefsLastPatchWarnedName) == latestVersion)
		{
			return true;
		}

		// Records the version as warned, so the next check for the same version returns true and
		// suppresses the warning.
		AppSettings.SetPlayerPref(PlayerPrefsLastPatchWarnedName, latestVersion);
		return false;
	}

	void ShowOutOfWarningInformation()
	{
		UpdateWarningText();
		OnOutOfDate.Invoke();
	}

	string GetRemoteEmergencyMessage()
	{
		string remoteMessageKey = $"{UpdateMessageRemoteName}_{LocalisationService.Instance.Language}";
		
		if (RemoteSettings.HasKey(remoteMessageKey) == false)
		{
			return string.Empty;
		}

		return RemoteSettings.GetString(remoteMessageKey);
	}

	void UpdateWarningText()
	{
		string warningMessageFormat = _fallbackWarningMessage;
		if (LocalisationService.HasKey(LocalisationKey))
		{
			warningMessageFormat = LocalisationService.Instance.GetLocalisedText(LocalisationKey);
			
			// Concatenate "EMERGENCY" message with warning message if it exists AND message is flagged as severe (blocking)
			string remoteEmergencyMessage = GetRemoteEmergencyMessage();
			if (!string.IsNullOrEmpty(remoteEmergencyMessage) && RemoteSettings.GetBool(IsRemoteMessageSevereKey))
			{
				warningMessageFormat += $"\n\n{remoteEmergencyMessage}";
			}

			// The format's {0} receives the version number; the emergency text is appended only on
			// this localised path.
			TextMeshGUI.text = string.Format(warningMessageFormat, GetRemoteVersionNumber());
		}
		else
		{
			Log.Warn("Localisation", $"{LocalisationKey} has not been localised, falling back to the English text", this);
			TextMeshGUI.text = string.Format(warningMessageFormat, GetRemoteVersionNumber());
		}
	}
}
