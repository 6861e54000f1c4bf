/*
 * Feeds game state into the SRDebugger system-information panel, grouped by category names. After
 * the game loads, OnGameLoaded registers one filler method per category, and each filler adds
 * entries through the two AddEntry overloads. An entry built from a plain object keeps the value
 * read when the filler ran. An entry built from a Func produces its value each time it is read, so
 * live numbers stay current. Most readings come from GlobalProperties keys and from service and
 * manager singletons, so these must exist when a filler runs.
 */
using System;
using System.Linq;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using SRDebugger;

using InfoEntry = SRDebugger.InfoEntry;

public class SRDebuggerExtension : ManagedBehaviour
{
    private const string Category_GameState = "Game State";
    private const string Category_Live2D = "Live2D";
    private const string Category_Live2D_Params = "Live2D Params";
    private const string Category_ChapterChoices = "Chapter choices";
    private const string Category_Dialogue = "Dialogue";
    private const string Category_Expression = "Expression";
    private const string Category_BuffProgress = "Buff Progress";
    private const string Category_BuffInfluence = "Buff Influence";
    private const string Category_HopeAndCrisis = "HopeAndCrisis";
    private const string Category_PlayerInventory = "PlayerInventory";
    private const string Category_DocumentInventory = "DocumentInventory";
    private const string Category_Navigation = "Navigation";
    private const string Category_GameSettings = "Game Settings";
    private const string Category_ResourceHandling = "Resource handling";
    private const string Category_BuildInfo_ScriptableObject = "Build Info ScriptableObject";
    private const string Category_BuildInfo_JSON = "Build Info JSON";

    /// <summary>
    /// Flips to true in the first frame where ServiceManager reports a finished pulse. After that,
    /// Update returns at once.
    /// </summary>
    bool hasSentInUpdate;

    void Update()
    {
        if (hasSentInUpdate)
            return;

        if (ServiceManager.Instance.FinishedPulse == false)
            return;

        hasSentInUpdate = true;
    }

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        // Registration happens only after the game has loaded, and each filler is paired with its
        // own category constant.
        SRDebug.Instance.AddSystemInfoFiller(AddGameSettingsInfo, Category_GameSettings);
        SRDebug.Instance.AddSystemInfoFiller(AddGameInfo, Category_GameState);
        SRDebug.Instance.AddSystemInfoFiller(AddLive2DInfo, Category_Live2D);
        SRDebug.Instance.AddSystemInfoFiller(AddLive2DParamsInfo, Category_Live2D_Params);
        SRDebug.Instance.AddSystemInfoFiller(AddChapterChoicesInfo, Category_ChapterChoices);
        SRDebug.Instance.AddSystemInfoFiller(AddDialogueInfo, Category_Dialogue);
        SRDebug.Instance.AddSystemInfoFiller(AddExpressionInfo, Category_Expression);
        SRDebug.Instance.AddSystemInfoFiller(AddPlayerInventory, Category_PlayerInventory);
        SRDebug.Instance.AddSystemInfoFiller(AddDocumentsInventory, Category_DocumentInventory);
        SRDebug.Instance.AddSystemInfoFiller(AddBuffProgress, Category_BuffProgress);
        SRDebug.Instance.AddSystemInfoFiller(AddBuffInfluence, Category_BuffInfluence);
        SRDebug.Instance.AddSystemInfoFiller(AddHopeAndCrisis, Category_HopeAndCrisis);
        SRDebug.Instance.AddSystemInfoFiller(AddNavigationInfo, Category_Navigation);
        SRDebug.Instance.AddSystemInfoFiller(AddResourceHandlingInfo, Category_ResourceHandling);
    }

    //Objekt statt String, für event-based Updates
    public void AddEntry(string name, object value, string channel, bool isPrivate = false)
    {
        // isPrivate is passed straight to InfoEntry.Create, and every caller here leaves it false.
        InfoEntry entry = InfoEntry.Create(name, value, isPrivate);
        SRDebug.Instance.AddSystemInfo(entry, channel);
    }

    //Objekt statt String, für event-based Updates
    public void AddEntry(string name, Func<object> value, string channel, bool isPrivate = false)
    {
        // The delegate itself is stored, not its result, so the value is produced each time the
        // entry is read rather than once now.
        InfoEntry entry = InfoEntry.Create(name, value, isPrivate);
        SRDebug.Instance.AddSystemInfo(entry, channel);
    }

    public void AddBuildInformationScriptable(bool prettyPrint = false)
    {
    }

    public void AddGameSettingsInfo(bool prettyPrint = false)
    {
        // Each setting is wrapped in a lambda so the panel follows volume and language changes
        // made later.
        AddEntry("Volume SFX", () => SoundService.Instance.GetSFXVolume(),
            Category_GameSettings, false);
        AddEntry("Volume Music", () => SoundService.Instance.GetMusicVolume(),
            Category_GameSettings, false);
        AddEntry("Language", () => LocalisationService.Instance.Language,
            Category_GameSettings, false);
    }

    public void AddGameInfo(bool prettyPrint = false)
    {
        // Scene, day and period entries read GlobalProperties by key on every refresh. MajorPeriod
        // falls back to Undefined when its key is absent.
        AddEntry("Scene", () => GlobalProperties.Get<string>("Place"), Category_GameState, false);
        AddEntry("Day", () => GlobalProperties.Get<int>("Day").ToString(), Category_GameState, false);
        AddEntry("NamedDay", () => GlobalProperties.Get<string>("NamedDay").ToString(), Category_GameSettings, false);
        AddEntry("IsNotificationActive", () => WaitForNotificationExecutor.IsActive, Category_GameState, false);
        AddEntry("MajorPeriod", () => GlobalProperties.Get<PRIBEVAN.GameTime.TimeOfDayPeriod>("PeriodOfDay", PRIBEVAN.GameTime.TimeOfDayPeriod.Undefined).ToString(),
            Category_GameState, false);
        AddEntry("MinorPeriod", () => GlobalProperties.Get<int>("MinorPeriod").ToString(),
            Category_GameState, false);
        // True while more than zero minor periods remain free once mandatory activities are
        // counted out.
        AddEntry("HasTimeForRandomActivity",
            () => ActivityService.Instance.MinorPeriodsFreeExcludingMandatoryActivities >
                  0, Category_GameState, false);
        // Joins activity names with ' | ' and trims the trailing separator. Two activities A and B
        // give 'A | B | ', which becomes 'A | B'. An empty list gives an empty string.
        AddEntry("Mandatory", () => ActivityService.Instance
            .CurrentMandatoryActivities.Aggregate("",
                (t, i) => t + i.fullName + " | ")
            .TrimEnd(' ', '|'), Category_GameState, false);
        AddEntry("OriginalMandatoryInPeriod", () => ActivityService.Instance
                .MandatoriesInCurrentPeriod()
                .Aggregate("",
                    (t, i) => t + i + " | ").TrimEnd(' ', '|'),
            Category_GameState, false);
        // The log is checked once, when the filler runs. If it is null then, no entry is added; if
        // it exists, the lambda reads it again on every read.
        if (ActivityService.Instance.GetActivityLogInCurrentPeriod() != null)
            AddEntry("ActivityLogInPeriod", () => ActivityService.Instance
                .GetActivityLogInCurrentPeriod()
                .Aggregate("",
                    (t, i) => t + i + " | ").TrimEnd(' ', '|'),
                Category_GameState, false);
    }

    public void AddLive2DInfo(bool prettyPrint = false)
    {
        AddEntry("Chosen child", () => GlobalProperties.Get<string>("ChosenCharacter").ToString(),
            Category_Live2D, false);
        // Missing keys fall back to the given defaults: Available for the away state and Normal
        // for the interaction state.
        AddEntry("Child Away State",
            () => GlobalProperties.Get<AwayState>("ChildAwayState", AwayState.Available).ToString(),
            Category_Live2D, false);
        AddEntry("Interaction State",
            () => GlobalProperties.Get<InteractionState>("ChildInteractionState", InteractionState.Normal),
            Category_Live2D, false);
        // Motion falls back to Angry and Mood to Blank when those keys are absent.
        AddEntry("Motion", () => GlobalProperties.Get<Motion>("Motion", Motion.Angry),
            Category_Live2D, false);
        AddEntry("Mood", () => GlobalProperties.Get<Mood>("Mood", Mood.Blank),
            Category_Live2D, false);
        AddEntry("AreMotionsQueued", () => Live2DController.AreMotionsQueued, Category_Live2D, false);
        AddEntry("StomachFull", () => GlobalProperties.Get<float>("StomachFull"),
            Category_Live2D, false);
        AddEntry("CleanlinessFace", () => GlobalProperties.Get<float>("CleanlinessFace"),
            Category_Live2D, false);
        AddEntry("CleanlinessBody", () => GlobalProperties.Get<float>("CleanlinessBody"),
            Category_Live2D, false);
        AddEntry("CleanlinessClothes", () => GlobalProperties.Get<float>("CleanlinessClothes"),
            Category_Live2D, false);

        // Distrust and Hardened are read as integers, unlike the float care values above.
        AddEntry("Distrust", () => GlobalProperties.Get<int>("Distrust"),
            Category_Live2D, false);
        AddEntry("Hardened", () => GlobalProperties.Get<int>("Hardened"),
            Category_Live2D, false);
    }

    public void AddLive2DParamsInfo(bool prettyPrint = false)
    {
        // Without a model, no parameter entries are added.
        LAppModel model = Live2DManager.Instance.Live2DController.GetModel();
        if (model == null)
            return;

        System.Collections.Generic.Dictionary<string, float> dic = model.Params;
        if (dic.Count == 0)
            return;

        foreach (var pair in dic)
        {
            // Each Live2D parameter becomes its own entry, named by its key. The float is passed
            // as a plain object, so it shows the value at fill time.
            AddEntry(pair.Key, pair.Value, Category_Live2D_Params, false);
        }
    }

    public void AddChapterChoicesInfo(bool prettyPrint = false)
    {
        // The current chapter name is read again on each refresh, as are all the flag entries
        // after it.
        AddEntry("Current chapter", () => GlobalProperties.Get<string>("Chapter"), Category_ChapterChoices, false);

        // Each chapter flag is read as a bool from GlobalProperties and shown as its string form.
        AddEntry("Ch1BackPackBought", () => GlobalProperties.Get<bool>("Ch1BackPackBought").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch1ExplainAboutParentsGermanKid",
            () => GlobalProperties.Get<bool>("Ch1ExplainAboutParentsGermanKid").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch1WarnStrangeWords", () => GlobalProperties.Get<bool>("Ch1WarnStrangeWords").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch2ExplainNazi", () => GlobalProperties.Get<bool>("Ch2ExplainNazi").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch2ForgetAboutLiv", () => GlobalProperties.Get<bool>("Ch2ForgetAboutLiv").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch2Distrustful", () => GlobalProperties.Get<bool>("Ch2Distrustful").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch3MotherLetter", () => GlobalProperties.Get<bool>("Ch3MotherLetter").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch3TrustFriends", () => GlobalProperties.Get<bool>("Ch3TrustFriends").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch3TrustTeacher", () => GlobalProperties.Get<bool>("Ch3TrustTeacher").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch4OutFoxed", () => GlobalProperties.Get<bool>("Ch4OutFoxed").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch4AdviceStayHome", () => GlobalProperties.Get<bool>("Ch4AdviceStayHome").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch4FatherInfo", () => GlobalProperties.Get<bool>("Ch4FatherInfo").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch5ToldGrandparentsOff", () => GlobalProperties.Get<bool>("Ch5ToldGrandparentsOff").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch5BoughtFlag", () => GlobalProperties.Get<bool>("Ch5BoughtFlag").ToString(),
            Category_ChapterChoices, false);
        AddEntry("Ch5RefuseParade", () => GlobalProperties.Get<bool>("Ch5RefuseParade").ToString(),
            Category_ChapterChoices, false);
    }

    public void AddDialogueInfo(bool prettyPrint = false)
    {
        AddEntry("DialoguePosition", () => DialogueService.Instance.GetDebugPosition(),
            Category_Dialogue, false);
        // IsExecuting and the GameManager checks below are evaluated once, when the filler runs.
        // DialoguePosition and IsWaiting, by contrast, are read again each time.
        AddEntry("IsExecuting", DialogueService.Instance.IsActive(), Category_Dialogue,
            false);

        AddEntry("IsWaiting", () => WaitForExecutor.IsWaiting,
            Category_Dialogue, false);
        AddEntry("CanRun", GameManager.Instance.CanDialogueRun(), Category_Dialogue, false);
        AddEntry("IsLive2DActive", GameManager.Instance.IsLive2DActive(), Category_Dialogue, false);
        AddEntry("IsChildPresent", GameManager.Instance.IsChildPresent(), Category_Dialogue, false);
        AddEntry("CanTalk", GameManager.Instance.CanTalkToChild(), Category_Dialogue, false);
        AddEntry("IsChildPassive", GameManager.Instance.IsChildPassive(), Category_Dialogue, false);
    }

    public void AddExpressionInfo(bool prettyPrint = false)
    {
        // Expression entries read the CharacterMoodMatrix singleton live, so they track mood
        // changes while the panel is open.
        AddEntry("DominantState", () => CharacterMoodMatrix.Instance.CurrentDominantState, Category_Expression, false);
        AddEntry("DominantStrength", () => CharacterMoodMatrix.Instance.CurrentEmotionStrength, Category_Expression,
            false);
        AddEntry("ChasingState", () => CharacterMoodMatrix.Instance.CurrentChasingState, Category_Expression, false);
        AddEntry("ChasingStrength", () => CharacterMoodMatrix.Instance.CurrentChasingState, Category_Expression,
            false);
        AddEntry("CurrentExpression", () => GlobalProperties.Get<Mood>("Mood", Mood.Blank), Category_Expression,
            false);
        AddEntry("ExpressionStrength", () => CharacterMoodMatrix.Instance.EmotionalStrength,
            Category_Expression, false);
        AddEntry("AreExpressionsAvailable", () => Character.CanChangeExpressionToGradualBuff, Category_Expression,
            false);

        // NotSleeping, NotDrowsy and NotLocked are each true when the child is not in that state.
        // A missing lock flag counts as unlocked.
        AddEntry("NotSleeping",
            () => GlobalProperties.Get<InteractionState>("ChildInteractionState",
                      InteractionState.Normal) !=
                  InteractionState.Sleeping, Category_Expression, false);
        AddEntry("NotDrowsy",
            () => GlobalProperties.Get<Mood>("Mood", Mood.Blank) != Mood.Drowsy, Category_Expression, false);
        AddEntry("NotLocked", () => !GlobalProperties.Get<bool>("Live2D/IsExpressionLocked", false),
            Category_Expression, false);
    }

    public void AddBuffProgress(bool prettyPrint = false)
    {
        var traits = CharacterMoodMatrix.Instance.Traits;
        // One entry per trait, named by the trait.
        foreach (Trait trait in traits)
        {
            // The remaining time is read once here and captured, so the lambda returns this fixed
            // string rather than a fresh countdown.
            string timeLeft = trait.GetTimeRemainingString();
            AddEntry(trait.Name, () => timeLeft, Category_BuffProgress, false);
        }
    }

    public void AddBuffInfluence(bool prettyPrint = false)
    {
        // Finds the Character through the game and collects every CharacterState under it,
        // inactive ones included.
        Character character = PRIBEVAN.Game.Find<Character>();
        var states = character.gameObject.GetComponentsInChildren<CharacterState>(true).ToList();
        // Compares b to a, so states sort by evaluator strength from strongest to weakest. For
        // example, strengths 0.2, 0.9 and 0.5 are listed as 0.9, 0.5, 0.2.
        states.Sort((a, b) => b.Evaluator.GetStrength().CompareTo(a.Evaluator.GetStrength()));
        foreach (CharacterState characterState in states)
        {
            string channel = characterState.PropertyName;
            // With prettyPrint on, the state that matches the character's current state gets its
            // entry name wrapped in yellow rich-text color tags.
            if (prettyPrint && channel == character.GetCurrentState().PropertyName)
                channel = "<color=yellow>" + channel + "</color>";

            string valueName = characterState.PercentagePropertyName;
            string output = string.Empty;
            // Output is the stored percentage followed by each debug factor as 'Key (Value)'. For
            // example, 40 with factors Food 3 and Noise -1 gives '40 - Food (3) Noise (-1) '.
            // Pretty printing colors factors of zero or above green and negative ones red.
            if (!prettyPrint)
                output = GlobalProperties.Get<float>(valueName) + " - " +
                         characterState.Evaluator.DebugValues.Aggregate("",
                             (s, f) => s + f.Key + " (" + f.Value + ") "
                         );
            else output = GlobalProperties.Get<float>(valueName) + " - " +
                          characterState.Evaluator.DebugValues.Aggregate("",
                              (s, f) => s + (f.Value >= 0 ? "<color=green>" : "<color=red>") + f.Key + " (" + f.Value +
                                        ")</color> "
                          );

            // The lambda captures the string built above, so this entry also shows values from
            // fill time.
            AddEntry(channel, () => output, Category_BuffInfluence, false);
        }
    }

    public void AddHopeAndCrisis(bool prettyPrint = false)
    {
        // Nothing is added until HopeService reports that it is initialised.
        if (!HopeService.Instance.IsInitialized)
            return;

        AddEntry("HopeLost",
            HopeService.Instance.HopeLost + " -> " + HopeService.Instance.GetHopeLostDetailedInfo(),
            Category_HopeAndCrisis, false);

        // Names are joined with ' - ' and trailing spaces and dashes are trimmed, so conditions X
        // and Y give 'X - Y'.
        string potentials = HopeService.Instance.PotentialCrisisConditions.Aggregate("",
            (s, c) => s + c.Name + " - ").TrimEnd(' ', '-');
        AddEntry("Potential Crisis", potentials, Category_HopeAndCrisis, false);

        // Active crises are the potential crisis conditions whose HasEntered is true. The same
        // filter picks the entered hope thresholds below.
        string active = HopeService.Instance.PotentialCrisisConditions.Where((c) => c.HasEntered).Aggregate("",
            (s, c) => s + c.Name + " - ").TrimEnd(' ', '-');
        AddEntry("Active Crisis", active, Category_HopeAndCrisis, false);

        string hopeActive = HopeService.Instance.HopeTresholds.Where((c) => c.HasEntered).Aggregate("",
            (s, c) => s + c.Name + " - ").TrimEnd(' ', '-');
        AddEntry("Active Hope Tresholds", hopeActive, Category_HopeAndCrisis, false);
    }

    public void AddPlayerInventory(bool prettyPrint = false)
    {
        // The player inventory key is the same string as its category name, while the documents
        // inventory uses a key of its own.
        AddEntriesFromInventory(Category_PlayerInventory, Category_PlayerInventory);
    }

    public void AddDocumentsInventory(bool prettyPrint = false)
    {
        AddEntriesFromInventory("DocumentsInventory", Category_DocumentInventory);
    }

    /// <summary>
    /// inventoryName is the inventory key looked up in the rules; each item count is added as a
    /// fixed value.
    /// </summary>
    public void AddEntriesFromInventory(string inventoryName, string category)
    {
        GameInventory gameInventory = GameRules<MyChildRules>.Get<GameInventory>(inventoryName);
        foreach (var inventoryEntry in gameInventory._itemCount)
        {
            AddEntry(inventoryEntry.Key, inventoryEntry.Value, category);
        }
    }

    public void AddNavigationInfo(bool prettyPrint = false)
    {
        // Only the names are taken here. The state of each navigation is fetched again by name
        // inside the lambda whenever the entry is read.
        foreach (var navigation in GameRules<MyChildRules>.GetAs<INavigation, Navigation>(true))
        {
            string navName = navigation.Name;
            AddEntry(navName, () =>
            {
                Navigation nav = GameRules<MyChildRules>.GetAs<INavigation, Navigation>(navName, true);
                if (nav != null)
                {
                    return $"Unlocked: {nav.IsUnlocked()}, Loaded: {nav.IsLoaded()}";
                }
                else
                {
                    // If the lookup as Navigation fails at read time, the plain INavigation lookup
                    // reports only the unlocked flag, since load state is read from Navigation
                    // alone.
                    return $"Unlocked: {GameRules<MyChildRules>.Get<INavigation>(navName).IsUnlocked()}";
                }
            }, Category_Navigation, false);
        }
    }

    public void AddResourceHandlingInfo(bool prettyPrint = false)
    {
        foreach (var info in SimpleResourceHandler.GetAllResourceReferences())
        {
            // Each tracked resource is listed under its object's name, with the reference count
            // read at fill time.
            AddEntry(info.ReferenceObject.name, info.ReferenceCount, Category_ResourceHandling,
                false);
        }
    }
}
