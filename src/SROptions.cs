/*
 * Exposes game debug options to SRDebugger through one shared instance, which is registered as an
 * option container after the first scene loads. Its properties and methods, grouped by Category,
 * move game time, navigate between places, fire dialogue prompts and notifications, fill
 * inventories, change outfits, and change the child's mood and away state. Many features come in
 * pairs: a property stores a value picked from one of the nested enums, and the method named in
 * its Utility attribute (marked Ignore) acts on it. That method turns the enum member's name into
 * a rule key, macro token or property value. Actions work through game singletons or through
 * AbstractGameProperties<GlobalProperties>, so the fields here hold only selections and a few
 * mirrored flags.
 */
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using SRDebugger;
using System;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
 
/// <summary>
/// Implements INotifyPropertyChanged alongside its own SROptionsPropertyChanged event, so listeners
/// of either kind can be told when an option changes.
/// </summary>
public class SROptions : INotifyPropertyChanged
{
    /// <summary>
    /// Member names are sent as the target of a "goto" navigation macro, so each name must match a
    /// navigation target exactly, including case.
    /// </summary>
    public enum SRDOptionNavigations
    {
        Bathroom,
        Bed,
        Bedroom,
        Closet,
        Counter,
        Forest,
        Kitchen,
        Lake,
        Livingroom,
        Outside,
        School,
        SchoolRoad,
        SchoolYard,
        Shop,
        Sink,
        Table,
        Tub,
        Work,
        Workroom,
        GrandparentsInside,
        GrandparentsOutside,
        Train
    }

    /// <summary>
    /// The chosen member's name is passed unchanged to LocalisationService.ChangeLanguageFull, so
    /// names such as NeoNorwegian must match the language keys that service expects.
    /// </summary>
    public enum SRDOptions_Language
    {
        Arabic,
        Chinese,
        English,
        French,
        German,
        Indonesian,
        Italian,
        Japanese,
        Korean,
        NeoNorwegian,
        Norwegian,
        Polish,
        Portuguese,
        Russian,
        Spanish,
        Turkish
    }

    /// <summary>
    /// Member names are used as "Tutorial" rule keys when a notification macro is queued.
    /// </summary>
    public enum SROptions_TutorialNotifications
    {
        Ball,
        Bathroom,
        Bedroom,
        Book,
        Closet,
        Comfort,
        Cooking,
        Counter,
        EndOfDemo,
        FatherInformation,
        Forest,
        FreeTime,
        GoToSchool,
        GoToWork,
        Journal,
        Kitchen,
        Lamp,
        Mail,
        MailArrived,
        Mending,
        MendSchoolItem,
        NeedJob,
        Outside,
        Photoalbum,
        RemasterAdoptionFileTranslations,
        RemasterFishing,
        RemasterInTheForest,
        RemasterPictureFrames,
        RemasterSkippingStones,
        RemasterSwing,
        RemasterWastePaperBasket,
        Sink,
        Store,
        TestEntry,
        TimeUnits,
        TrainRide,
        WorkroomDocuments,
        WorkroomIntro,
        WriteLetterSchool
    }

    /// <summary>
    /// Member names are used as "Note" rule keys when a notification macro is queued.
    /// </summary>
    public enum SROptions_NoteNotifications
    {
        CraftingMaterial,
        FatherLetter,
        GoneToSchool,
        JournalNote,
        LateOutsideGoHome,
        LetterOfNotice,
        MandatoryActivity,
        NotEnoughMoney,
        PhotoNote,
        PiggyBank10,
        PiggybankInvestigate,
        RemasterPaperHatAndGlasses,
        School,
        Traumatized,
        UrineSmell,
        WriteFather,
        WriteGrandparents,
        WriteMother
    }

    /// <summary>
    /// The selected member's name is written to the LastItemFished global property.
    /// </summary>
    public enum SROptions_FishingRewards
    {
        OrretIngridient,
        PerchIngredient,
        PikeIngredient,
        FishedShoe,
        FishedBottle,
        Glasses
    }

    /// <summary>
    /// Member names are passed to GameManager.TryRunPrompt as prompt keys.
    /// </summary>
    public enum SROptions_Prompts
    {
        AngryTickled,
        AteFood,
        BoughtBackpack,
        BoughtFlag,
        CraftingNewspaperPaperBoat,
        CraftingNewspaperPaperBowl,
        CraftingNewspaperPaperChain,
        CraftingNewspaperPaperHat,
        CraftingNewspaperPaperPlane,
        CraftingNewspaperPaperPuppets,
        CraftingNewspaperPaperSword,
        CraftingPineConeBear,
        CraftingPineConeBird,
        CraftingPineConeDeer,
        CraftingPineConeHedgehog,
        DrawingInBedroom,
        DueDocuments,
        FeedingAfterDeer,
        FeedingAfterDucks,
        FeedingAfterFox,
        FeedingAfterHeron,
        FeedingAfterSquirrel,
        FeedingBeforeDeer,
        FeedingBeforeDucks,
        FeedingBeforeFox,
        FeedingBeforeHeron,
        FeedingBeforeSquirrel,
        FindingPineConeAutumn,
        FindingPineConeSpring,
        FindingPineConeSummer,
        FindingPineConeWinter,
        FishingAtLake,
        FixedBackpack,
        FixedBooks,
        FixedClothingItem,
        ForagingPineNeedles,
        LyingInBed,
        MadeBoat,
        MadeFishingRod,
        MadeFox,
        MadeScarf,
        MadeSnowman,
        PickFood,
        PickingFlowers,
        PlayedWithBoat,
        SickInBed,
        SickInBedroom,
        SkippingStoneHighScore,
        SkippingStonePlop,
        SkippingStoneRegular,
        StudyingInBedroom,
        SwingCraftingSwing,
        SwingFindingMaterials,
        SwingSwingingOnSwing,
        ThrowingLeaves,
        Tickled,
        TiedToTree,
        WhenNoEat,
        WhenNoPlayBall,
        WhenNotWantToBathe,
        WhenTickleNo,
        WoodenBoatForest
    }

    /// <summary>
    /// The explicit values are day numbers passed straight to GameTimeService.UpdateDate, e.g. Xmas
    /// jumps to day 159; a new member needs its own positive day value.
    /// </summary>
    public enum SROptions_SpecialDays
    {
        Xmas = 159,
        GrandparentsVisit = 297,
        May17th = 304,
        TiedToTree = 317
    }

    /// <summary>
    /// Member names are looked up as GameItem rule names before being added to the player
    /// inventory; a name with no matching rule does nothing.
    /// </summary>
    public enum SROptions_NewRemasterItems
    {
        Swing,
        SwingCraftingItem,
        PineconeCraftingItem,
        NewspaperCraftingItem,
        PineconeToy1,
        PineconeToy2,
        PineconeToy3,
        PineconeToy4,
        PressedFlower1,
        PressedFlower2,
        PressedFlower3,
        PressedFlower4,
        PressedFlower5,
        PaperBoat,
        PaperBowl,
        PaperPeople,
        PaperPlane,
        PaperPuppet,
        PaperSword
    }

    /// <summary>
    /// Member names are looked up as GameItem rules and must resolve to a PickUpItem to be picked
    /// up.
    /// </summary>
    public enum SROptions_PickupItems
    {
        Berries,
        Mushrooms,
        WoodStick,
        WoodLog,
        FlowerBouquet1,
        FlowerBouquet2,
        FlowerBouquet3,
        Pinecone,
        PineTeaForageable
    }

    /// <summary>
    /// Member names are used as INavigation rule keys for the hide-and-seek activity.
    /// </summary>
    public enum SROptions_HideLocations
    {
        Bathroom,
        Bedroom,
        Kitchen,
        Livingroom
    }

    /// <summary>
    /// Member names are stored as the ChosenCharacter property and parsed back from it, so they
    /// must match the stored strings exactly.
    /// </summary>
    public enum Live2DOptions_Child
    {
        Klaus,
        Karin
    }

    /// <summary>
    /// Nested wrapper attributes shadow the outer names inside this class, so a short form such as
    /// [Sort(3)] or [DisplayName("...")] here binds to these types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class DisplayNameAttribute : System.ComponentModel.DisplayNameAttribute
    {
        public DisplayNameAttribute(string displayName)
        : base(displayName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IncrementAttribute : SRDebugger.IncrementAttribute
    {
        public IncrementAttribute(double increment)
        : base(increment)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NumberRangeAttribute : SRDebugger.NumberRangeAttribute
    {
        public NumberRangeAttribute(double min, double max)
        : base(min, max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class SortAttribute : SRDebugger.SortAttribute
    {
        public SortAttribute(int priority)
        : base(priority)
        {
        }
    }

    [Category("Gameplay")]
    public void UnlockAllNavigation()
    {
        var navigation = GameRules<MyChildRules>.Get<INavigation>("All");
        if (navigation != null)
        {
            navigation.Unlock();
        }
    }

    [Category("Gameplay")]
    [SRDebugger.Utility("SwitchNavigation")]
    public SRDOptionNavigations Navigation { get => _navigation; set => _navigation = value; }
    private SRDOptionNavigations _navigation;

    [IgnoreAttribute]
    public void SwitchNavigation()
    {
        // Builds the same token array a typed "goto <target>" macro would have, with the enum name
        // as the target.
        Macro.Navigation.GoTo(new[] { "goto", _navigation.ToString() });
    }

    [Category("Gameplay")]
    public void ProgressTime()
    {
        GameTimeService.Instance.UpdateMinorPeriod(GameTimeService.Instance.MinorPeriod + 1);
        // The limit is read after the increment, from the major period that is still current.
        if (GameTimeService.Instance.MinorPeriod > GameTimeService.Instance.GetMajorTimePeriod().NumMinorPeriods)
        {
            GameTimeService.Instance.UpdatePeriod(GameTimeService.Instance.GetMajorTimePeriod().NextTimePeriod, 1);
        }
    }

    [Category("Gameplay")]
    [Sort(3)]
    public void ClearCurrentMandatory()
    {
        ActivityService.Instance.ClearCurrentMandatoryActivity();
    }

    [Category("Gameplay")]
    [Sort(4)]
    public void ClearAllMandatoryActivities()
    {
        ActivityService.Instance.ClearMandatoryActivities();
    }

    [Category("Gameplay")]
    [Sort(4)]
    public void OpenGConsole()
    {
        var activate_g_console = UnityEngine.Object.FindObjectOfType<GConsoleSimpleToggle>();
        if (activate_g_console != null)
        {
            activate_g_console.ActivateGConsole();
            SRDebug.Instance.HideDebugPanel();
        }
    }
    [Category("Gameplay")]
    [Sort(5)]
    public int NewDay { get => _newDay; set => _newDay = value; }
    private int _newDay;

    [Category("Gameplay")]
    [Sort(5)]
    public void ChangeDay()
    {
        GameTimeService.Instance.UpdateDate(_newDay);
    }

    SRDOptions_Language _language = SRDOptions_Language.English;
    [Category("Gameplay")]
    [SRDebugger.Utility("ChangeLanguage")]
    public SRDOptions_Language LanguageToUse { get => _language; set => _language = value; }

    [IgnoreAttribute]
    public void ChangeLanguage()
    {
        LocalisationService.Instance.ChangeLanguageFull(_language.ToString());
    }


    [Category("Gameplay")]
    [SRDebugger.Utility("SwitchMajorPeriod")]
    public TimeOfDayPeriod MajorPeriod { get => _majorPeriod; set => _majorPeriod = value; }
    private TimeOfDayPeriod _majorPeriod;

    [IgnoreAttribute]
    public void SwitchMajorPeriod()
    {
        // Always starts the chosen major period at minor period 1, the same rollover value
        // ProgressTime uses.
        GameTimeService.Instance.UpdatePeriod(_majorPeriod, 1);
    }
    /// <summary>
    /// Local mirror of the wait-for-dialogue setting, starting true; the getter returns this copy,
    /// not the value held by GameManager.
    /// </summary>
    bool _waitDialogueMotions = true;
    [Category("Gameplay")]
    public bool WaitDialogueMotions
    {
        get { return _waitDialogueMotions; }
        set
        {
            _waitDialogueMotions = value;
            // The new value is pushed to GameManager on every set, so the game's behaviour follows
            // the toggle at once.
            GameManager.Instance.SetWaitForDialogue(value);
        }
    }

    [Category("Gameplay")]
    public void CancelDialogue()
    {
        if (Dialogue.Instance.IsRunning == false)
        {
            return;
        }
        Dialogue.Instance.ForceStop();
        Dialogue.Instance.OnChatComplete.Invoke("Canceled");
    }

    /// <summary>
    /// Reads and writes the LoseGameDisabled global property directly; no state is kept in this
    /// class.
    /// </summary>
    public bool DisableLoseGame
    {
        get => AbstractGameProperties<GlobalProperties>.Get<bool>("LoseGameDisabled");
        set => AbstractGameProperties<GlobalProperties>.Set<bool>("LoseGameDisabled", value);
    }

    [Category("Gameplay")]
    public void PreviousDay()
    {
        var day = GameTimeService.Instance.GetPreviousDay();
        // All() is true only when no DayConfig has this day, which marks the day as missing.
        var isDayMissing = GameRules<MyChildRules>.Get<DayConfig>().All(t => t.Day != day);
        //Don't allow previous day skipping before first day
        if (isDayMissing)
        {
            return;
        }
        GameTimeService.Instance.UpdateDate(day);
    }

 
    [Category("Gameplay")]
    public void NextDay()
    {
        var day = GameTimeService.Instance.GetNextDay();
        GameTimeService.Instance.UpdateDate(day);
    }

    [Category("Localisation")]
    public void CleanCacheOnNextBoot()
    {
        AppSettings.SetPlayerPref("MCL_CLEAN_CACHE_BOOT", 1);
        AppSettings.Save();
    }

    [Category("QuickStart"), Sort(1)]
    public void StartChapter1()
    {
        var chapter = GameRules<MyChildRules>.Get<Chapter>("FirstChapter");
        StartSpecificDay(chapter.StartDay);
    }

    [Category("QuickStart"), Sort(2)]
    public void StartChapter2()
    {
        var chapter = GameRules<MyChildRules>.Get<Chapter>("SecondChapter");
        StartSpecificDay(chapter.StartDay);
    }

    [Category("QuickStart"), Sort(3)]
    public void StartChapter3()
    {
        var chapter = GameRules<MyChildRules>.Get<Chapter>("ThirdChapter");
        StartSpecificDay(chapter.StartDay);
    }

    [Category("QuickStart"), Sort(4)]
    public void StartChapter4()
    {
        var chapter = GameRules<MyChildRules>.Get<Chapter>("FourthChapter");
        StartSpecificDay(chapter.StartDay);
    }

    [Category("QuickStart"), Sort(5)]
    public void StartChapter5()
    {
        var chapter = GameRules<MyChildRules>.Get<Chapter>("FifthChapter");
        StartSpecificDay(chapter.StartDay);
    }

    [Category("QuickStart"), Sort(6)]
    public void StartChapter6()
    {
        var chapter = GameRules<MyChildRules>.Get<Chapter>("SixthChapter");
        StartSpecificDay(chapter.StartDay);
    }

    /// <summary>
    /// Shared by the StartChapter methods; it only sets the date.
    /// </summary>
    private void StartSpecificDay(int day)
    {
        GameTimeService.Instance.UpdateDate(day);
    }

    [Category("Remaster"), Sort(5)]
    public SROptions_FishingRewards LastFishingReward
    {
        get
        {
            return _lastFishingReward;
        }
        set
        {
            _lastFishingReward = value;
            AbstractGameProperties<GlobalProperties>.Set("LastItemFished", _lastFishingReward.ToString(), true);
        }
    }
    private SROptions_FishingRewards _lastFishingReward;

    [Category("Remaster"), Sort(5)]
    [SRDebugger.Utility("RunPrompt")]
    public SROptions_Prompts Prompt { get => _prompt; set => _prompt = value; }
    private SROptions_Prompts _prompt;

    [IgnoreAttribute]
    public void RunPrompt()
    {
        GameManager.Instance.TryRunPrompt(_prompt.ToString());
    }

    [Category("Remaster")]
    [SRDebugger.Utility("RunTutorialNotification")]
    public SROptions_TutorialNotifications Tutorial { get => _tutorial; set => _tutorial = value; }
    private SROptions_TutorialNotifications _tutorial;

    [IgnoreAttribute]
    public void RunTutorialNotification()
    {
        RunNotification("Tutorial", _tutorial.ToString());
        GameManager.Instance.TryRunPrompt(_prompt.ToString());
    }

    [Category("Remaster")]
    [SRDebugger.Utility("RunNoteNotification")]
    public SROptions_NoteNotifications Note { get => _note; set => _note = value; }
    private SROptions_NoteNotifications _note;

    [IgnoreAttribute]
    public void RunNoteNotification()
    {
        RunNotification("Note", _note.ToString());
    }

    /// <summary>
    /// Queues a notification the same way a typed "queue &lt;type&gt; &lt;key&gt;" macro would: the
    /// executor is found by the first token and then given all three tokens. Example: type "Note"
    /// with key "FatherLetter" gives ["queue", "Note", "FatherLetter"].
    /// </summary>
    private void RunNotification(string type, string ruleKey)
    {
        var macro_settings = DialogueService.Instance.Settings.MacroSettings;
        var split_macro = new[] { "queue", type, ruleKey };

        var executor = macro_settings.GetMacroExecutor<MacroExecutor>(split_macro[0]);
        // With no executor registered for "queue", an error is logged and nothing is queued.
        if (executor == null)
        {
            Log.Error("Dev-Tool", "Invalid executor for notification");
            return;
        }
       // SROptions is not a MonoBehaviour, so the executor's coroutine is started on GameManager
       // and runs under that object's lifetime.
       GameManager.Instance.StartCoroutine(executor.Execute(split_macro));
    }

    [Category("Remaster"), Sort(6)]
    [SRDebugger.Utility("ChangeToSpecialDay")]
    public SROptions_SpecialDays SpecialDay { get => _specialDay; set => _specialDay = value; }
    /// <summary>
    /// Defaults to Xmas, so ChangeToSpecialDay jumps to day 159 if no other day is chosen.
    /// </summary>
    private SROptions_SpecialDays _specialDay = SROptions.SROptions_SpecialDays.Xmas;

    [IgnoreAttribute]
    public void ChangeToSpecialDay()
    {
        // The enum's underlying value is used directly as the day number; a value of zero or below
        // is logged as a warning and not applied.
        var tmp_day = (int)_specialDay;
        if (tmp_day <= 0)
        {
            PRIBEVAN.Log.Warn(PRIBEVAN.Log.LogVerbosity.Normal, "Dev-Tool", "Unable to cast " + _specialDay.ToString() + string.Format(" to valid day, got {0}", tmp_day));
            return;
        }
        GameTimeService.Instance.UpdateDate(tmp_day);
    }

    [Category("Remaster"), Sort(6)]
    [SRDebugger.Utility("HideAndSeek")]
    public SROptions_HideLocations HideLocation { get => _hideLocation; set => _hideLocation = value; }
    private SROptions_HideLocations _hideLocation;

    [IgnoreAttribute]
    public void HideAndSeek()
    {
        var navigation = GameRules<MyChildRules>.Get<INavigation>(_hideLocation.ToString());
        if (navigation == null) return;
        var mandatory = new ActivityService.MandatoryActivity(string.Format("HideAndSeek {0}", navigation.Name), 1);
        // Carries the navigation name both in the activity name and as its navigation parameter,
        // with "HideAndSeek" as the parameterless name.
        mandatory.navigationParam = navigation.Name;
        mandatory.noParamName = "HideAndSeek";
        mandatory.type = ActivityService.MandatoryType.Activity;
        ActivityService.Instance.StartActivity("HideAndSeek", mandatory);
    }

    [Category("Remaster"), Sort(6)]
    [SRDebugger.Utility("SetSeason")]
    public Season NewSeason { get => _season; set => _season = value; }
    /// <summary>
    /// Defaults to Autumn until another season is chosen.
    /// </summary>
    private Season _season = Lantaro.MyChild.Season.Autumn;

    [IgnoreAttribute]
    public void SetSeason()
    {
        // Applies the season through the macro system with a string such as "set Season Autumn",
        // rather than setting a property directly.
        ActivityService.Instance.FoundAndRunMacro(string.Format("set Season {0}", _season));
    }

    [Category("Live2D")]
    [SRDebugger.Utility("PlayMotion")]
    public Lantaro.MyChild.Motion MotionToPlay { get => _motion; set => _motion = value; }
    private Lantaro.MyChild.Motion _motion;

    [IgnoreAttribute]
    public void PlayMotion()
    {
        // Playing a motion means writing it to the Motion global property; whatever reads that
        // property reacts to the change.
        AbstractGameProperties<GlobalProperties>.Set<Lantaro.MyChild.Motion>("Motion", _motion);
    }

    [Category("Live2D")]
    public AwayState AwayState
    {
        get => AbstractGameProperties<GlobalProperties>.Get<AwayState>("ChildAwayState", AwayState.Available);
        set => AbstractGameProperties<GlobalProperties>.Set<AwayState>("ChildAwayState", value);
    }

    [Category("Live2D")]
    public Live2DOptions_Child ChangeChild
    {
        // Enum.Parse throws if the stored ChosenCharacter string is null or matches no
        // Live2DOptions_Child member name.
        get
        {
            var current_character =
                AbstractGameProperties<GlobalProperties>.Get<string>("ChosenCharacter");
            return (Live2DOptions_Child)Enum.Parse(typeof(Live2DOptions_Child), current_character);
        }
        // Stores the member name as a string, the same form the getter parses back.
        set => AbstractGameProperties<GlobalProperties>.Set("ChosenCharacter", value.ToString(), true);
    }

    [Category("Live2D")]
    public void AddSadBuff()
    {
        var child = Game.Find<Character>();
        child.MoodMatrix.AddTrait("BackpackRuined");
    }

    [Category("Live2D")]
    public void RemoveSadBuff()
    {
        var child = Game.Find<Character>();
        child.MoodMatrix.RemoveTrait("BackpackRuined");
    }

    [Category("Live2D")]
    public void AddAnxietyBuff()
    {
        var child = Game.Find<Character>();
        child.MoodMatrix.AddTrait("CrisisHunger");
    }

    [Category("Live2D")]
    public void RemoveAnxietyBuff()
    {
        var child = Game.Find<Character>();
        child.MoodMatrix.RemoveTrait("CrisisHunger");
    }

    [Category("Live2D")]
    public void SetChildAway()
    {
        AbstractGameProperties<GlobalProperties>.Set("ChildAwayState", AwayState.OnBedDrawing);
    }

    [Category("Live2D")]
    public void SetChildAvailable()
    {
        AbstractGameProperties<GlobalProperties>.Set("ChildAwayState", AwayState.Available);
    }

    [Category("Debugging")]
    public int Day
    {
        get
        {
            return GameTimeService.Instance.Day;
        }
    }

    [Category("Debugging")]
    public void AddCash()
    {
        AbstractGameProperties<GlobalProperties>.Add("Cash", 1000);
    }

    /// <summary>
    /// Starts empty and is never assigned here, so ExportedPath shows an empty string.
    /// </summary>
    string _exportedSavePath = "";

    [Category("Debugging"), Sort(2)]
    public string ExportedPath
    {
        get { return _exportedSavePath; }
    }

    [Category("Debugging")]
    public void ShowCredits()
    {
        var credits_menu = Game.Find<AbstractNamedPanel>("EndCredits");
        if (credits_menu == null)
        {
            Log.Error("Unable to find EndCredits menu");
            return;
        }
        credits_menu.SetEnabled(true);
        SRDebug.Instance.HideDebugPanel();
    }

    /// <summary>
    /// Local mirror of ActivityService.ActivitiesAreFree, starting false; the getter reports this
    /// copy.
    /// </summary>
    bool _freeActivities = false;
    [Category("Debugging")]
    public bool ToggleFreeActivities
    {
        get => _freeActivities;
        set
        {
            _freeActivities = value;
            ActivityService.Instance.ActivitiesAreFree = value;
        }
    }

    [Category("Debugging")]
    public void LoseGame()
    {
        ActivityService.Instance.FoundAndRunMacro("fireASAP CrisisDialogue@LostGame");
    }

    [Category("Debugging")]
    public void AddCraftingAndBakingItems()
    {
        var crafting = GameRules<MyChildRules>.GetAs<GameItem, CraftingItem>();
        var bakingItems = GameRules<MyChildRules>.GetAs<GameItem, FoodIngredientItem>();
        var gameInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        foreach (var item in crafting)
        {
            gameInventory.AddItem(item, true, 100);
        }
        foreach (var item in bakingItems)
        {
            gameInventory.AddItem(item, true, 100);
        }
    }

    [Category("Debugging")]
    public void AddAllShopItems()
    {
        var items = GameRules<MyChildRules>.Get<GameItem>();
        var inventory = GameRules<MyChildRules>.Get<GameInventory>("ShopInventory");
        foreach (var item in items)
        {
            if (item.Price > 0 && !string.IsNullOrEmpty(item.GetResource()))
            {
                inventory.AddItem(item);
            }
        }
    }

    [Category("Debugging")]
    public void RandomizeOutfit()
    {

        var gameInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        var hairstyles = GameRules<MyChildRules>.GetAs<GameItem, HairStyleItem>();
        var clothing = GameRules<MyChildRules>.GetAs<GameItem, ClothingItem>();

        var random_hairstyle = hairstyles.RandomElement();
        var random_clothing = clothing.RandomElement();

        if (!gameInventory.HaveItem(random_hairstyle))
        {
            gameInventory.AddItem(random_hairstyle);
        }

        if (!gameInventory.HaveItem(random_clothing))
        {
            gameInventory.AddItem(random_clothing);
        }

        // Equip is called on the entry held by the inventory, fetched by name; if that entry is
        // not of the expected type, the cast gives null and ?. skips the equip.
        random_hairstyle = gameInventory.GetItem(random_hairstyle.Name) as HairStyleItem;
        random_clothing = gameInventory.GetItem(random_clothing.Name) as ClothingItem;

        random_hairstyle?.Equip();
        random_clothing?.Equip();
    }

    [Category("Debugging")]
    public void CycleOutfit()
    {
        var gameInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        var hairstyles = GameRules<MyChildRules>.GetAs<GameItem, HairStyleItem>();
        var current = GameRules<MyChildRules>.GetAs<GameItem, HairStyleItem>(AbstractGameProperties<GlobalProperties>.Get<string>("LastHairStyleEquipped", "NormalHair"));
        var indexOfCurrent = hairstyles.IndexOf(current);
        // Wraps to the first entry after the last one. Example: with 5 hairstyles and the current
        // at index 4, 4 + 1 >= 5 gives 0; an index of -1 also gives 0.
        var nextIndex = indexOfCurrent + 1 >= hairstyles.Count ? 0 : indexOfCurrent + 1;
        var next_hairstyle = hairstyles[nextIndex];
        if (!gameInventory.HaveItem(next_hairstyle))
        {
            gameInventory.AddItem(next_hairstyle);
        }
        // Equips the inventory's own entry, not the rule definition, just as RandomizeOutfit does.
        next_hairstyle = gameInventory.GetItem(next_hairstyle.Name) as HairStyleItem;
        next_hairstyle?.Equip();

        var clothes = GameRules<MyChildRules>.GetAs<GameItem, ClothingItem>();
        var current_clothing = GameRules<MyChildRules>.GetAs<GameItem, ClothingItem>(AbstractGameProperties<GlobalProperties>.Get<string>("LastClothingEquipped", "StandardClothes"));
        var indexOfCurrentClothing = clothes.IndexOf(current_clothing);
        // Same wrap-around as for hairstyles, applied to the clothing list.
        var nextIndexClothing = indexOfCurrentClothing + 1 >= clothes.Count ? 0 : indexOfCurrentClothing + 1;
        var next_clothing = clothes[nextIndexClothing];
        if (!gameInventory.HaveItem(next_clothing))
        {
            gameInventory.AddItem(next_clothing);
        }
        next_clothing = gameInventory.GetItem(next_clothing.Name) as ClothingItem;
        next_clothing?.Equip();

    }

    [Category("Remaster")]
    [SRDebugger.Utility("GiveRemasterItem")]
    public SROptions_NewRemasterItems RemasterItem { get => _remasterItem; set => _remasterItem = value; }
    private SROptions_NewRemasterItems _remasterItem;

    [IgnoreAttribute]
    public void GiveRemasterItem()
    {
        // Adds one of the chosen item to PlayerInventory; a name with no GameItem rule, or a
        // missing rule or inventory, returns silently.
        var item_name = _remasterItem.ToString();
        if (!GameRules<MyChildRules>.Contains<GameItem>(item_name))
        {
            return;
        }

        var gameItem = GameRules<MyChildRules>.Get<GameItem>(item_name);
        var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        if (gameItem == null || playerInventory == null)
        {
            return;
        }

        playerInventory.AddItem(gameItem, 1);
    }

    [Category("Remaster")]
    [SRDebugger.Utility("GivePickupItem")]
    [DisplayName("Pick up item")]
    public SROptions_PickupItems PickupItem { get => _pickupItem; set => _pickupItem = value; }
    private SROptions_PickupItems _pickupItem;

    [IgnoreAttribute]
    public void GivePickupItem()
    {
        // Unlike GiveRemasterItem, a null result here logs a warning; GetAs yields the item as a
        // PickUpItem, so it can run its own PickedUp handling.
        var item_name = _pickupItem.ToString();
        if (!GameRules<MyChildRules>.Contains<GameItem>(item_name))
        {
            return;
        }

        var pickupItem = GameRules<MyChildRules>.GetAs<GameItem, PickUpItem>(item_name);
        var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        if (pickupItem == null || playerInventory == null)
        {
            Log.Warn(Log.LogVerbosity.Normal, "Dev-Tool", "Unable to add item " + item_name + " to PlayerInventory as either was null");
            return;
        }

        // Goes through PickedUp with the inventory's name instead of calling AddItem, so the
        // item's own pickup logic runs.
        pickupItem.PickedUp(playerInventory.Name);
    }

    [Category("Remaster")]
    [SRDebugger.Utility("SpawnAnimalEncounter")]
    [DisplayName("Start animal encounter")]
    public Animal AnimalToMeet { get => _animalToMeet; set => _animalToMeet = value; }
    private Animal _animalToMeet;

    [IgnoreAttribute]
    public void SpawnAnimalEncounter()
    {
        var item_name = "";  //What item to remove
        var day_name = "";  //What property to track
        var destination = "";   //Where to teleport to
        switch (_animalToMeet)
        {
            case Animal.Deer:
                item_name = "DeerImage";
                day_name = "DaySpawnedDeer";
                destination = "Forest";
                break;
            case Animal.Ducks:
                item_name = "DucksImage";
                day_name = "DaySpawnedDucks";
                destination = "Lake";
                break;
            case Animal.Fox:
                item_name = "FoxImage";
                day_name = "DaySpawnedFox";
                destination = "Forest";
                break;
            case Animal.Heron:
                item_name = "HeronImage";
                day_name = "DaySpawnedHeron";
                destination = "Lake";
                break;
            case Animal.Squirrel:
                item_name = "SquirrelImage";
                day_name = "DaySpawnedSquirrel";
                destination = "Forest";
                break;
            // An Animal value not listed above is logged, and the method stops before anything is
            // changed.
            default:
                Log.Warn(Log.LogVerbosity.Normal, "Dev-Tool", "Unable to find relevant item for " + _animalToMeet.ToString() + ", can't proceed with encounter");
                return;
        }
        var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory");
        if (playerInventory == null)
        {
            Log.Warn(Log.LogVerbosity.Normal, "Dev-Tool", "Unable to find player inventory");
            return;
        }

        if (playerInventory.HaveItem(item_name))
        {
            Log.Warn(Log.LogVerbosity.Normal, "Dev-Tool", "Removing " + item_name + " from playerinventory to force animal encounter");
            playerInventory.RemoveItem(item_name);
        }

        // The spawn day is read from the Day global property, not from GameTimeService.
        var current_day = AbstractGameProperties<GlobalProperties>.Get<int>("Day");
        Log.Warn(Log.LogVerbosity.Normal, "Dev-Tool", "Setting property " + day_name + " to current day to force animal encounter");
        AbstractGameProperties<GlobalProperties>.Set(day_name, current_day, true);

        // Split() with no arguments splits on whitespace, giving ["goto", "Forest"], the same
        // shape SwitchNavigation builds.
        Macro.Navigation.GoTo(("goto " + destination).Split());
    }

    /// <summary>
    /// Single shared instance; every panel binding and OnStartup use this one object, so selections
    /// persist while the app runs.
    /// </summary>
    static readonly SROptions _current = new SROptions();
    public static SROptions Current => _current;

    /// <summary>
    /// Unity runs this after the first scene loads, registering the shared instance with
    /// SRDebugger's options registry.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    public static void OnStartup()
    {
        SRF.Service.SRServiceManager.GetService<SRDebugger.Internal.InternalOptionsRegistry>().AddOptionContainer(Current);
    }

    public event SROptionsPropertyChanged PropertyChanged;
    

    /// <summary>
    /// Raises both the SRDebugger-typed PropertyChanged and the INotifyPropertyChanged event, so
    /// subscribers of either kind hear about the change.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, propertyName);
        }

        if (InterfacePropertyChangedEventHandler != null)
        {
            InterfacePropertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// Holds the interface subscribers apart from the public event, because both events are named
    /// PropertyChanged but use different delegate types.
    /// </summary>
    private event PropertyChangedEventHandler InterfacePropertyChangedEventHandler;

    // Explicit interface event implementation
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
        add
        {
            InterfacePropertyChangedEventHandler += value;
        }
        remove
        {
            InterfacePropertyChangedEventHandler -= value;
        }
    }
}
