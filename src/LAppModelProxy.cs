/*
 * Drives one Live2D character on a Unity object. After the game loads, it takes the chosen
 * character from global properties and the rules, restores the saved clothing and hairstyle, loads
 * the default pose's model and registers itself with the Live2D manager. Changes to pose,
 * character, clothing or hairstyle lead into UpdateAll or parts of it. These swap the model file,
 * assign primary and clothing textures to slots by index, and set hairstyle parameters. Each
 * frame, once initialized and visible, Update re-checks outfit conditions at most every 0.25 s,
 * steps the model, and draws in one render mode, while OnRenderObject draws in the other.
 */
using live2d;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LAppModelProxy : PRIBEVAN.Service<LAppModelProxy>
{
    public enum Live2DMotionQueueType
    {
        QueueAll,
        QueueLastOnly,
        ReadLastFrameAndSkip,
        SkipDirectly
    }

    public int sceneNo;
    private LAppModel model;
    private Live2DModelUnity _unityModel;
    public Texture2D[] texfiles;  // set in the Inspector
    public string path = "";	  // can be set via the Inspector or via the code
    public Live2DMotionQueueType motionQueueType = Live2DMotionQueueType.SkipDirectly;
    private Texture2D texture2;
    public string Live2DCameraName = "Live2DCam";

    /// <summary>
    /// Starts false, so nothing updates or draws until SetVisible(true) is called.
    /// </summary>
    private bool _isVisible;
    /// <summary>
    /// Clothing textures currently assigned to the model; the next set is compared against this
    /// list so that textures no longer used are marked for unload.
    /// </summary>
    private List<Texture2D> _loadedClothingTextures = new List<Texture2D>();

    public Camera _renderCam;
    private Live2DCharacter _currentCharacter;
    private CharacterClothing _currentClothing;
    private CharacterPose _currentPose;
    private CharacterHairstyle _currentHairstyle;
    public int Texture_No;
    /// <summary>
    /// Set at the end of OnGameLoaded; before that, Update returns early and ChangeHairstyle does
    /// not touch the model.
    /// </summary>
    private bool _initialized;

    /// <summary>
    /// Inspector copies of the live state, kept in step by each Change method;
    /// HandleInspectorTestingValues applies any that differ.
    /// </summary>
    [SerializeField]
    private CharacterPose _inspectorNewPose;

    [SerializeField]
    private CharacterHairstyle _inspectorNewHairstyle;

    [Live2DCharacterAttribute]
    [SerializeField]
    private string _inspectorNewLive2DCharacter;

    [SerializeField]
    private CharacterClothing _inspectorNewClothing;

    /// <summary>
    /// Lets the first ChangePose run even when the requested pose equals the Default pose set in
    /// OnGameLoaded.
    /// </summary>
    private bool _hasSetInitialPose = false;
    public bool RenderLive2DCamOnly;

    /// <summary>
    /// Key of the outfit whose clothing is currently equipped; null or empty when there is none.
    /// </summary>
    private string _currentOutfitName;
    private OutfitSettings _currentOutfit;
    /// <summary>
    /// Season whose clothing was last handled; compared with the Season property to detect a
    /// change.
    /// </summary>
    private Season _currentSeasonOutfit;
    /// <summary>
    /// Restriction results for a single outfit check, cleared at the start of each check so that a
    /// condition shared by several outfits is evaluated once per check.
    /// </summary>
    private Dictionary<string, bool> _cachedConditionResult;

    /// <summary>
    /// Seconds left before the next unforced outfit check; starting at -1 makes the first Update
    /// check at once.
    /// </summary>
    private float _outfitCheckDelay = -1f;

    #region Live2DInit
    /* 初期化 */
    [ContextMenu("Setup")]
    protected override void OnGameLoaded()
    {
        // The character is resolved first because every later step reads _currentCharacter;
        // without a default pose there is no model file to load, so setup stops and _initialized
        // stays false.
        base.OnGameLoaded();
        LoadCharacterRuleFromSaveOrNewGame();

        if (_currentCharacter == null || !_currentCharacter.Poses.ContainsKey(CharacterPose.Default))
        {
            PRIBEVAN.Log.Error("No character or default pose");
            return;
        }

        // Later writes to ChosenCharacter swap the character at runtime, and each scene change
        // forces an outfit check that skips the 0.25 s delay.
        PRIBEVAN.GlobalProperties.Register("ChosenCharacter", delegate (PRIBEVAN.GameProperty property) { ChangeCharacter(property.Get<string>()); });
        PRIBEVAN.GameEventService.AddListener("Utility/PostChangeScene", delegate { CheckOutfitToWear(forced: true); });

        // Clothing and hairstyle are restored before the model exists; _initialized is still false
        // here, so a ChangeHairstyle call during this step only stores the value.
        LoadClothingFromProperties();
        MarkCurrentClothingAsEquipped();
        LoadHairstyleFromProperties();

        _currentPose = CharacterPose.Default;

        // Falls back to the main camera when none is assigned in the Inspector.
        if (_renderCam == null)
        {
            _renderCam = Camera.main;
        }

        model = new LAppModel(this, _renderCam);

        LAppLive2DManager.Instance.AddModel(this);

        string moc = FileManager.getFilename(_currentCharacter.Poses[CharacterPose.Default]);
        string dir = FileManager.getDirName(_currentCharacter.Poses[CharacterPose.Default]);
        _inspectorNewPose = _currentPose;
        _inspectorNewLive2DCharacter = _currentCharacter.Name;
        _inspectorNewClothing = _currentClothing;

        // The default pose's path is split into directory and file name for loading from
        // StreamingAssets.
        model.LoadFromStreamingAssets(dir, moc);
        _unityModel = model.GetLive2DModelUnity();

        // Set before UpdateAll so that the hairstyle parameters are applied to the model that was
        // just loaded.
        _initialized = true;
        UpdateAll();
    }

    public override void PreGameReset()
    {
        base.PreGameReset();
        // Removes this proxy from the manager that OnGameLoaded added it to.
        LAppLive2DManager.Instance.RemoveModel(this);
    }

    private void LoadCharacterRuleFromSaveOrNewGame()
    {
        // A newly adopted child overrides the saved choice; otherwise the ChosenCharacter value
        // already in the properties is used.
        if (PRIBEVAN.Game.Instance.HasAdoptedNewChild)
        {
            PRIBEVAN.GlobalProperties.Set("ChosenCharacter", PRIBEVAN.Game.Instance.AdoptedChildName);
        }

        string chosenCharacterName = PRIBEVAN.GlobalProperties.Get<string>("ChosenCharacter");
        _currentCharacter = PRIBEVAN.GameRules<MyChildRules>.Get<Live2DCharacter>(chosenCharacterName);
    }

    private void LoadClothingFromProperties()
    {
        string lastUsedClothing = PRIBEVAN.GlobalProperties.Get<string>("LastClothingEquipped");

        // The saved name must exist among the item rules; if it is empty or unknown, Standard
        // clothing is used.
        if (!string.IsNullOrEmpty(lastUsedClothing) && PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(lastUsedClothing))
        {
            _currentClothing = PRIBEVAN.GameRules<MyChildRules>.GetAs<GameItem, ClothingItem>(lastUsedClothing).ClothingType;
        }
        else
        {
            _currentClothing = CharacterClothing.Standard;
        }
    }

    private void MarkCurrentClothingAsEquipped()
    {
        List<ClothingItem> allClothingItems = PRIBEVAN.GameRules<MyChildRules>.GetAs<GameItem, ClothingItem>();
        // The first clothing rule with a matching type is taken, so when several items share a
        // type, only that first one is checked in the inventory and equipped.
        ClothingItem previouslyEquippedClothingItem = allClothingItems.FirstOrDefault(t => t.ClothingType == _currentClothing);

        if (previouslyEquippedClothingItem == null)
        {
            PRIBEVAN.Log.Error("Live2D", "Unable to equip clothing item of type " + _currentClothing + " when starting up, can't find any with corresponding type");
        }
        else
        {
            GameInventory playerInventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
            // Each failure below only logs an error; _currentClothing keeps the type loaded
            // earlier.
            GameItem ownedPreviouslyEquippedItem = playerInventory.GetItem(previouslyEquippedClothingItem.Name);

            if (ownedPreviouslyEquippedItem == null)
            {
                PRIBEVAN.Log.Error("Inventory", "Unable to equip clothing item " + previouslyEquippedClothingItem.Name + " since it's not in player's inventory");
            }
            else
            {
                ClothingItem ownedItemAsClothing = ownedPreviouslyEquippedItem as ClothingItem;

                if (ownedItemAsClothing == null)
                {
                    PRIBEVAN.Log.Error("GameItem", "Unable to convert item " + previouslyEquippedClothingItem.Name + " to ClothingItem");
                }
                else
                {
                    ownedItemAsClothing.MarkAsEquipped();
                }
            }
        }
    }

    private void LoadHairstyleFromProperties()
    {
        string lastUsedHairStyle = PRIBEVAN.GlobalProperties.Get<string>("LastHairStyleEquipped");

        if (!string.IsNullOrEmpty(lastUsedHairStyle) && PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(lastUsedHairStyle))
        {
            // since this item is already at gameitem, can casting to hair style item thought it's a game item itself
            PRIBEVAN.GameRules<MyChildRules>.GetAs<GameItem, HairStyleItem>(lastUsedHairStyle).Equip();
        }
    }
    #endregion

    #region MainCharacterApperance
    public CharacterHairstyle CurrentHairStyle { get { return _currentHairstyle; } }

    public void ChangeCharacter(string characterName)
	{
		// An unknown name is logged with the nearest rule key and leaves all state unchanged.
		if (!PRIBEVAN.GameRules<MyChildRules>.Contains<Live2DCharacter>(characterName))
		{
			PRIBEVAN.Log.Error("Unable to load character " + characterName + " since it's not in the rules. Closest match is " + PRIBEVAN.RuleUtil.FindClosestMatch(characterName, PRIBEVAN.GameRules<MyChildRules>.Instance.GetKeys<Live2DCharacter>()));
			return;
		}

		_currentCharacter = PRIBEVAN.GameRules<MyChildRules>.Get<Live2DCharacter>(characterName);
		_inspectorNewLive2DCharacter = _currentCharacter.Name;
		// The name is written back to the property so the choice is saved, and then the model and
		// all textures are rebuilt.
		PRIBEVAN.GlobalProperties.Set("ChosenCharacter", characterName);
		UpdateAll();
    }

	public void ChangePose(CharacterPose newPose)
	{
        //this check is to prevent too many file read around but stilling managing to change pose back to initial even after clothing change
        if (_hasSetInitialPose && newPose == _currentPose)
        {
            return;
        }

        _hasSetInitialPose = true;
        _currentPose = newPose;
        _inspectorNewPose = newPose;

        // OverrideIdle is static on LAppModel, so the pose's default animation, or an empty string
        // when the pose has none, replaces the idle for every LAppModel.
        if (_currentCharacter.PosesDefaultAnimation.ContainsKey(newPose))
        {
            LAppModel.OverrideIdle = _currentCharacter.PosesDefaultAnimation[newPose];
        }
        else
        {
            LAppModel.OverrideIdle = "";
        }

        // A pose change reloads the model file and all textures, not only the pose.
        UpdateAll();
    }

    public void ChangeClothes(CharacterClothing newClothes)
	{
		// Only the clothing textures are reassigned; the model file and primary textures are kept.
		_currentClothing = newClothes;
		_inspectorNewClothing = newClothes;
		UpdateClothingTextures();
	}

    public void ChangeHairstyle(CharacterHairstyle newHairstyle)
    {
        _currentHairstyle = newHairstyle;
        _inspectorNewHairstyle = newHairstyle;
       
        // The hairstyle is stored even before initialization, so OnGameLoaded's UpdateAll applies
        // it later.
        if (!_initialized) // check required to initial as this one is called earlier than model loaded
        {
            return;
        }

        UpdatehairstyleParams();
    }

    /// <summary>
    /// Sets each mapped parameter of every other hairstyle to 0 and then the current hairstyle's
    /// parameters to 1, so a parameter listed for both ends at 1. Names missing from the mapping
    /// are skipped, and the current hairstyle must have an entry in HairstyleSettings.
    /// </summary>
    private void UpdatehairstyleParams()
    {
        foreach (KeyValuePair<CharacterHairstyle, HairstyleSettings> currentSetting in _currentCharacter.HairstyleSettings)
        {
            HairstyleSettings eachSetting = currentSetting.Value;

            if (!eachSetting.Live2DParameters.IsNullOrEmpty() && currentSetting.Key != _currentHairstyle)
            {
                foreach (string eachParam in eachSetting.Live2DParameters)
                {
                    if (Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(eachParam))
                    {
                        model.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[eachParam], 0);
                    }
                }
            }
        }

        foreach (string hairParam in _currentCharacter.HairstyleSettings[_currentHairstyle].Live2DParameters)
        {
            if (Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(hairParam))
            {
                model.UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[hairParam], 1);
            }
        }

        model.SetHairPhysics(_currentCharacter.HairstyleSettings[_currentHairstyle].PhysicsEnabled);
    }

    #region UnloadReloadTexture
    /// <summary>
    /// Order matters: UpdateCharacter replaces the Unity model, so textures and parameters must be
    /// applied afterwards to the new one.
    /// </summary>
    private void UpdateAll()
	{
		UpdateCharacter();
		UpdatePrimaryTextures();
		UpdateClothingTextures();
        UpdatehairstyleParams();
    }

	private void UpdateCharacter()
	{
        string relativeLocation = null;

        // A pose with no model file of its own falls back to the default pose's file.
        if (_currentCharacter.Poses.ContainsKey(_currentPose))
        {
            relativeLocation = _currentCharacter.Poses[_currentPose];
        }
        else
        {
            relativeLocation = _currentCharacter.Poses[CharacterPose.Default];
        }
        
        string moc = FileManager.getFilename(relativeLocation);
        string dir = FileManager.getDirName(relativeLocation);
		model.SwitchMoc(dir, moc);
		_unityModel = model.GetLive2DModelUnity();
	}

	public void UpdatePrimaryTextures()
	{
		// With no primary textures, the existing texture slots are left unchanged.
		if (_currentCharacter.PrimaryTextures.IsNullOrEmpty())
		{
			return;
		}

		for(var i = 0; i < _currentCharacter.PrimaryTextures.Length; i ++)
		{
			var newTexture = Resources.Load<Texture2D>(_currentCharacter.PrimaryTextures[i]);

			if (newTexture == null)
			{
				continue;
			}

            // In the Default pose, every texture after the first shifts up one slot: with three
            // primary textures, indices 0, 1 and 2 go to slots 0, 2 and 3; in other poses they go
            // to slots 0, 1 and 2. A texture that fails to load leaves its slot as it was.
            if (i > 0 && _currentPose == CharacterPose.Default)
            {
                _unityModel.setTexture(i + 1, newTexture);
            }
            else
            {
                _unityModel.setTexture(i, newTexture);
            }
        }
	}

	public void UpdateClothingTextures()
	{
		// With no textures for this clothing type, the previous clothing textures and
		// _loadedClothingTextures stay as they are.
		if (!_currentCharacter.ClothingTextures.ContainsKey(_currentClothing) || _currentCharacter.ClothingTextures[_currentClothing].IsNullOrEmpty())
		{
			return;
		}

        string[] texturesForOutfit = _currentCharacter.ClothingTextures[_currentClothing];
        // Clothing slots start after the primary count, or one lower in the Default pose: with
        // three primary textures, clothing texture 0 goes to slot 3, or to slot 2 in the Default
        // pose.
        int smallestTextureCount = _currentCharacter.PrimaryTextures.Length;

        if (_currentPose == CharacterPose.Default)
        {
            smallestTextureCount = smallestTextureCount - 1;
        }

        List<Texture2D> newClothingTextures = new List<Texture2D>();

        for (var i = 0; i < texturesForOutfit.Length; i ++)
		{
			Texture2D newTexture = SimpleResourceHandler.LoadTexture(texturesForOutfit[i], gameObject);
			
			if (newTexture == null)
			{
				continue;
			}

            newClothingTextures.Add(newTexture); // cache it for future unload
            
            // The texture already in the slot is released before the new one is assigned.
            _unityModel.releaseModelTextureNo(i + smallestTextureCount);
			_unityModel.setTexture(i + smallestTextureCount, newTexture);
		}

        // Textures loaded for the previous clothing and absent from the new set are handed back to
        // SimpleResourceHandler for unloading; those still in use are kept.
        for (int i = 0; i < _loadedClothingTextures.Count; i++)
        {
            if (!newClothingTextures.Contains(_loadedClothingTextures[i]))
            {
                SimpleResourceHandler.MarkAssetForUnload(_loadedClothingTextures[i], gameObject);
            }
        }
            
        _loadedClothingTextures = newClothingTextures;
    }

    #endregion
    #endregion

    #region Unity Draw and update call
    /// <summary>
    /// Runs for every camera that renders, but draws only for the camera named Live2DCameraName,
    /// while visible, with a model, and in render mode 0; render mode 1 is drawn from Update
    /// instead.
    /// </summary>
    void OnRenderObject()
	{
        if (Camera.current.name != Live2DCameraName)
        {
            return;
        }

        if (!_isVisible)
		{
			return;
		}

		if (model == null)
		{
			return;
		}

        if (model.GetLive2DModelUnity().getRenderMode() == 0)
        {
           model.Draw();
        }

        if (LAppDefine.DEBUG_DRAW_HIT_AREA)
		{
			model.DrawHitArea();
		}
	}

	void Update()
	{
        if (!_initialized)
            return;

        // Retries the model lookup each frame until the Unity model is available.
        if (_unityModel == null) 
			_unityModel = model.GetLive2DModelUnity();

        if (!_isVisible || model == null)
        {
            return;
        }
        
        // Outfit clothing is settled before the model is stepped and drawn this frame.
        CheckOutfitToWear();
        model.Update();    

        if (model.GetLive2DModelUnity().getRenderMode() == 1)
        {
            model.Draw();
        }
    }

    /// <summary>
    /// Unless forced, a check runs once the delay passes 0; at 60 fps about 15 frames are skipped
    /// between checks. Outfits are scanned in dictionary order, and each one that passes is
    /// equipped and made current, so when several pass, the last one scanned stays current. A
    /// failing outfit is unequipped only if it is the current one.
    /// </summary>
    private void CheckOutfitToWear(bool forced = false)
    {
        if (!forced && _outfitCheckDelay > 0f)
        {
            _outfitCheckDelay -= Time.deltaTime;
            return;
        }

        _outfitCheckDelay = 0.25f; // 4fps because it only change with time

        if (_cachedConditionResult == null)
        {
            _cachedConditionResult = new Dictionary<string, bool>();
        }
        else
        {
            _cachedConditionResult.Clear();
        }

        foreach (KeyValuePair<string, OutfitSettings> eachOutfit in _currentCharacter.OutfitSettings)
        {
            if (!OutfitRestrictionsPass(eachOutfit.Value.Conditions))
            {
                if (_currentOutfitName == eachOutfit.Key)
                {
                    TryEquipUnequipSeasonalClothing(eachOutfit.Key, eachOutfit.Value, false);
                    _currentOutfitName = string.Empty;
                }
            }
            else
            {
                TryEquipUnequipSeasonalClothing(eachOutfit.Key, eachOutfit.Value, true);
                _currentOutfitName = eachOutfit.Key;
                _currentOutfit = eachOutfit.Value;
            }
        }
    }

    /// <summary>
    /// Every restriction must pass, and the loop stops at the first failure; an empty list passes.
    /// </summary>
    private bool OutfitRestrictionsPass(List<string> restrictionsToCheck)
    {
        foreach (string each in restrictionsToCheck)
        {
            if (!_cachedConditionResult.ContainsKey(each))
            {
                _cachedConditionResult.Add(each, PRIBEVAN.ActivityService.Instance.DoesRestrictionPass(each));
            }

            if (!_cachedConditionResult[each])
            {
                return false;
            }
        }

        return true;
    }

    private void TryEquipUnequipSeasonalClothing(string outfitName, OutfitSettings outfitSettings, bool equip)
    {
        Season lastSeason = _currentSeasonOutfit;
        // The Season property defaults to Summer. Because this field is updated on the first call
        // of a check, only the first outfit handled after a season change unequips its clothing
        // for the previous season.
        _currentSeasonOutfit = PRIBEVAN.GlobalProperties.Get<Season>("Season", Season.Summer);
        
        if (lastSeason != _currentSeasonOutfit)
        {
            TryEquipUnequipClothing(outfitSettings.SeasonalClothing[lastSeason], false);
        }
        else if (!string.IsNullOrEmpty(_currentOutfitName) && _currentOutfitName != outfitName)
        {
            TryEquipUnequipClothing(_currentOutfit.SeasonalClothing[_currentSeasonOutfit], false);
        }

        // Every season used here must have an entry in this outfit's SeasonalClothing.
        TryEquipUnequipClothing(outfitSettings.SeasonalClothing[_currentSeasonOutfit], equip);
    }

    /// <summary>
    /// Names that are not in the rules, that are not equippable, or that the player does not own
    /// are skipped without logging.
    /// </summary>
    private void TryEquipUnequipClothing(List<string> wearableItemNames, bool equip)
    {
        GameInventory inventory = PRIBEVAN.GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");

        foreach (string each in wearableItemNames)
        {
            if (PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(each))
            {
                IEquippableItem item = PRIBEVAN.GameRules<MyChildRules>.Get<GameItem>(each) as IEquippableItem;

                if (item != null && inventory.HaveItem(each))
                {
                    if (equip)
                    {
                        item.Equip();
                    }
                    else
                    {
                        item.Unequip();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies Inspector edits through the public Change methods, so they follow the same rebuild
    /// paths as calls from code; the character is compared by name.
    /// </summary>
    private void HandleInspectorTestingValues()
    {
        if (_inspectorNewPose != _currentPose)
        {
            ChangePose(_inspectorNewPose);
        }

        if (_inspectorNewLive2DCharacter != _currentCharacter.Name)
        {
            ChangeCharacter(_inspectorNewLive2DCharacter);
        }

        if (_inspectorNewClothing != _currentClothing)
        {
            ChangeClothes(_inspectorNewClothing);
        }

        if (_inspectorNewHairstyle != _currentHairstyle)
        {
            ChangeHairstyle(_inspectorNewHairstyle);
        }
    }
    #endregion

    public LAppModel GetModel()
	{
		return model;
	}

	public void SetVisible(bool isVisible)
	{
		_isVisible = isVisible;
	}

	public bool GetVisible()
	{
		return _isVisible;
	}

	public void ResetAudioSource()
	{
		// Destroy all AudioSource components.
		AudioSource[] audioSources = gameObject.GetComponents<AudioSource>();

		foreach (AudioSource audioSource in audioSources)
		{
			Destroy(audioSource);
		}
	}

	public void SetRandomExpression()
	{
		model.SetRandomExpression();
	}

	public void SetExpression(string name)
	{
		model.SetExpression(name);
	}

	public List<string> GetExpressions
	{
		get { return model.GetExpressions; }
	}

	public List<string> GetMotions
	{
		get { return model.GetMotions; }
	}

	public void StartRandomMotion(string name, int pri)
	{
		model.StartRandomMotion(name, pri);
	}

	public void StartMotion(string group, int no, int pri)
	{
		model.StartMotion(group, no, pri);
	}

	/// <summary>
	/// Fetches the Unity model from the LAppModel on first use and caches it; if it is still
	/// unavailable, it logs and returns null.
	/// </summary>
	public Live2DModelUnity UnityModel
	{
		get
		{
			if (_unityModel != null)
				return _unityModel;

			_unityModel = model.GetLive2DModelUnity();
			if (_unityModel == null)
			{
				Debug.Log("Could not find UnityModel");
				return _unityModel;
			}

			return _unityModel;
		}
	}

    /// <summary>
    /// Does the same lookup and caching as UnityModel but reports only whether a model exists.
    /// </summary>
    public bool HasUnityModel
    {
        get
        {
            if (_unityModel != null)
                return true;

            _unityModel = model.GetLive2DModelUnity();
            if (_unityModel == null)
            {
                Debug.Log("Could not find UnityModel");
                return false ;
            }

            return true;
        }
    }
}
