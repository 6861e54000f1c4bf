/// <summary>
/// Holds the string keys that name game properties, each as a public constant string with no state
/// or behaviour around it. Most values are the exact text of their identifier. Identifiers that
/// start with Game_, Live2D_, Navigation_, Today_ or Utility_ instead turn every underscore into a
/// slash, so Game_HasUnreadDiary holds "Game/HasUnreadDiary". Because the members are const, each
/// value is copied into the calling code at compile time, and a changed value reaches a caller only
/// once that caller is recompiled.
/// </summary>
public static class GamePropertyKeys
{
    /// <summary>
    /// The underscore after AB stays in the value, so this key's text is identical to its
    /// identifier, unlike the slash-mapped groups further down.
    /// </summary>
    public const string AB_HappyMeterDisplayed = "AB_HappyMeterDisplayed";
    public const string ActiveClothes = "ActiveClothes";
    public const string AfterGDC = "AfterGDC";
    public const string AmountBullied = "AmountBullied";
    public const string Anger = "Anger";
    public const string Anxiety = "Anxiety";
    public const string AskedAboutNames = "AskedAboutNames";
    public const string AskedIfPlayerIsMad = "AskedIfPlayerIsMad";
    public const string AtSchool = "AtSchool";
    public const string Authoritative = "Authoritative";
    /// <summary>
    /// Available and Unavailable are two unrelated strings here; neither is defined in terms of the
    /// other.
    /// </summary>
    public const string Available = "Available";
    public const string BackpackImage = "BackpackImage";
    public const string BakingProgress = "BakingProgress";
    public const string BastardDayToldTruth = "BastardDayToldTruth";
    public const string BeforeXmas = "BeforeXmas";
    public const string CanAffordXmasFood = "CanAffordXmasFood";
    public const string CanPickupSwingCraftingItem = "CanPickupSwingCraftingItem";
    public const string CanReadBook = "CanReadBook";
    public const string CantAffordXmasFood = "CantAffordXmasFood";
    public const string CarefulWithBackpack = "CarefulWithBackpack";
    public const string Cash = "Cash";
    /// <summary>
    /// The chapter keys here use the short Ch1 to Ch5 prefix, while Chapter1ToldAboutFather and
    /// Chapter2ToldAboutFather below spell the word out, so a text search on one prefix does not
    /// find the other.
    /// </summary>
    public const string Ch1BackPackBought = "Ch1BackPackBought";
    public const string Ch1ExplainAboutParentsGermanKid = "Ch1ExplainAboutParentsGermanKid";
    public const string Ch1Trust = "Ch1Trust";
    public const string Ch1WarnStrangeWords = "Ch1WarnStrangeWords";
    public const string Ch2Distrustful = "Ch2Distrustful";
    public const string Ch2ExplainNazi = "Ch2ExplainNazi";
    public const string Ch2ForgetAboutLiv = "Ch2ForgetAboutLiv";
    public const string Ch2PromisedHomework = "Ch2PromisedHomework";
    public const string Ch2SentToSchoolSick = "Ch2SentToSchoolSick";
    public const string Ch3HateMother = "Ch3HateMother";
    public const string Ch3MotherLetter = "Ch3MotherLetter";
    public const string Ch3PiggyBankMax = "Ch3PiggyBankMax";
    public const string Ch3TrustFriends = "Ch3TrustFriends";
    public const string Ch3TrustTeacher = "Ch3TrustTeacher";
    public const string Ch4AdviceStayHome = "Ch4AdviceStayHome";
    public const string Ch4FatherInfo = "Ch4FatherInfo";
    public const string Ch4OutFoxed = "Ch4OutFoxed";
    public const string Ch4SentToSchoolsick = "Ch4SentToSchoolsick";
    public const string Ch5BoughtFlag = "Ch5BoughtFlag";
    public const string Ch5FamilyInfo = "Ch5FamilyInfo";
    public const string Ch5RefuseParade = "Ch5RefuseParade";
    public const string Ch5ToldGrandparentsOff = "Ch5ToldGrandparentsOff";
    /// <summary>
    /// As plain text, "Chapter" is also the start of "Chapter1ToldAboutFather" and
    /// "Chapter2ToldAboutFather"; this matters only to code that matches keys by prefix rather than
    /// by equality.
    /// </summary>
    public const string Chapter = "Chapter";
    public const string Chapter1ToldAboutFather = "Chapter1ToldAboutFather";
    public const string Chapter2ToldAboutFather = "Chapter2ToldAboutFather";
    public const string ChildAwayState = "ChildAwayState";
    public const string ChildFadeSpeed = "ChildFadeSpeed";
    public const string ChildInteractionState = "ChildInteractionState";
    public const string ChildLocation = "ChildLocation";
    public const string ChoseDraw = "ChoseDraw";
    public const string ChosenCharacter = "ChosenCharacter";
    public const string ChoseSchool = "ChoseSchool";
    public const string CleaningInSinkIncrement = "CleaningInSinkIncrement";
    public const string CleaningInTubIncrement = "CleaningInTubIncrement";
    public const string CleanlinessBody = "CleanlinessBody";
    public const string CleanlinessClothes = "CleanlinessClothes";
    public const string CleanlinessFace = "CleanlinessFace";
    public const string ClothesWetness = "ClothesWetness";
    public const string Comfort = "Comfort";
    public const string ConfrontedAboutPiggybank = "ConfrontedAboutPiggybank";
    public const string ConsecutiveBrokenPromises = "ConsecutiveBrokenPromises";
    public const string CurrentActivity = "CurrentActivity";
    public const string CutsFace = "CutsFace";
    /// <summary>
    /// In expressions inside this class, the simple name DateTime now refers to this constant
    /// string rather than to the System.DateTime type, so code added here that needs the type, such
    /// as a call to DateTime.Now, must write System.DateTime in full.
    /// </summary>
    public const string DateTime = "DateTime";
    public const string Day = "Day";
    /// <summary>
    /// The five DaySpawned keys share one prefix and differ only in the trailing animal word, so
    /// each is its own separate string.
    /// </summary>
    public const string DaySpawnedDeer = "DaySpawnedDeer";
    public const string DaySpawnedDucks = "DaySpawnedDucks";
    public const string DaySpawnedFox = "DaySpawnedFox";
    public const string DaySpawnedHeron = "DaySpawnedHeron";
    public const string DaySpawnedSquirrel = "DaySpawnedSquirrel";
    public const string DayTimeAndPlace = "DayTimeAndPlace";
    public const string DeliverLetterToSchool = "DeliverLetterToSchool";
    public const string DisplayCake = "DisplayCake";
    public const string Distrust = "Distrust";
    public const string DontRememberOma = "DontRememberOma";
    public const string DrawingFadeSpeed = "DrawingFadeSpeed";
    public const string DrawingOnBed = "DrawingOnBed";
    public const string FakeFriends = "FakeFriends";
    public const string FancyFood = "FancyFood";
    public const string FirstTimeFishing = "FirstTimeFishing";
    public const string ForcedToSchoolCold = "ForcedToSchoolCold";
    public const string ForcedToSchoolD79 = "ForcedToSchoolD79";
    public const string FoundLivDrawing = "FoundLivDrawing";
    public const string FromSchool = "FromSchool";
    /// <summary>
    /// The Game/ keys come as a diary form and a photo album form for each of three kinds:
    /// HasUnlocked, HasUnread and LastPageRead, giving values such as
    /// "Game/LastPageReadPhotoAlbum".
    /// </summary>
    public const string Game_HasUnlockedDiary = "Game/HasUnlockedDiary";
    public const string Game_HasUnlockedPhotoAlbum = "Game/HasUnlockedPhotoAlbum";
    public const string Game_HasUnreadDiary = "Game/HasUnreadDiary";
    public const string Game_HasUnreadPhotoAlbum = "Game/HasUnreadPhotoAlbum";
    public const string Game_LastPageReadDiary = "Game/LastPageReadDiary";
    public const string Game_LastPageReadPhotoAlbum = "Game/LastPageReadPhotoAlbum";
    /// <summary>
    /// These keys keep their underscores and the zero-padded day number in the value itself. An
    /// identifier with underscores therefore does not show on its own whether its text holds
    /// slashes; only the literal does.
    /// </summary>
    public const string Generic_Day_001_BedTime = "Generic_Day_001_BedTime";
    public const string Generic_Day_001_Start = "Generic_Day_001_Start";
    public const string GotFoxForXmas = "GotFoxForXmas";
    public const string GotScarfBeforeXmas = "GotScarfBeforeXmas";
    public const string GotYelledAt = "GotYelledAt";
    public const string Happiness = "Happiness";
    public const string Hardened = "Hardened";
    public const string HasAdopedKarin = "HasAdopedKarin";
    public const string HasAdopedKlaus = "HasAdopedKlaus";
    public const string HasBackpack = "HasBackpack";
    public const string HasBall = "HasBall";
    public const string HasBirthdayCard = "HasBirthdayCard";
    public const string HasBirthdayGift = "HasBirthdayGift";
    public const string HasCake = "HasCake";
    public const string HasCakeIngredients = "HasCakeIngredients";
    public const string HasEatenFood = "HasEatenFood";
    public const string HasFoundMoneyMissing = "HasFoundMoneyMissing";
    public const string HasGift = "HasGift";
    public const string HasLebensbornDocuments = "HasLebensbornDocuments";
    public const string HasMendedBackpack = "HasMendedBackpack";
    public const string HasMothersPackage = "HasMothersPackage";
    public const string HasOpenedMothersPackage = "HasOpenedMothersPackage";
    public const string HasPencils = "HasPencils";
    public const string HasPlasters = "HasPlasters";
    public const string HasPlayed = "HasPlayed";
    /// <summary>
    /// HasPlayed, HasPlayedBall, PlayedWithBall and Today_HasPlayedBall are four distinct strings;
    /// the last holds "Today/HasPlayedBall", which differs from this key only by its Today/
    /// segment.
    /// </summary>
    public const string HasPlayedBall = "HasPlayedBall";
    public const string HasReadMail = "HasReadMail";
    public const string HasRubberDuck = "HasRubberDuck";
    public const string HasSurpriseCard = "HasSurpriseCard";
    /// <summary>
    /// Eight HasTutorialRemaster keys follow, and all but one end in Ran;
    /// HasTutorialRemasterFishingBeenShown sits next to HasTutorialRemasterFishingRan as a separate
    /// key with its own text.
    /// </summary>
    public const string HasTutorialRemasterAdoptionFileTranslationsRan = "HasTutorialRemasterAdoptionFileTranslationsRan";
    public const string HasTutorialRemasterFishingBeenShown = "HasTutorialRemasterFishingBeenShown";
    public const string HasTutorialRemasterFishingRan = "HasTutorialRemasterFishingRan";
    public const string HasTutorialRemasterInTheForestRan = "HasTutorialRemasterInTheForestRan";
    public const string HasTutorialRemasterPictureFramesRan = "HasTutorialRemasterPictureFramesRan";
    public const string HasTutorialRemasterSkippingStonesRan = "HasTutorialRemasterSkippingStonesRan";
    public const string HasTutorialRemasterSwingRan = "HasTutorialRemasterSwingRan";
    public const string HasTutorialRemasterWastePaperBasketRan = "HasTutorialRemasterWastePaperBasketRan";
    public const string HasUnreadMail = "HasUnreadMail";
    public const string HasVisitedGrandparents = "HasVisitedGrandparents";
    public const string HideAndSeek = "HideAndSeek";
    public const string HideAndSeekNavigation = "HideAndSeekNavigation";
    public const string Homework = "Homework";
    public const string Hopeful = "Hopeful";
    public const string Ill = "Ill";
    public const string InBed = "InBed";
    /// <summary>
    /// IncrementalCatchFishPercentage and InitialCatchFishPercentage below are two independent keys
    /// that share only the CatchFishPercentage ending.
    /// </summary>
    public const string IncrementalCatchFishPercentage = "IncrementalCatchFishPercentage";
    public const string InformativeCount = "InformativeCount";
    public const string InitialCatchFishPercentage = "InitialCatchFishPercentage";
    public const string InitialTextDelayPerCharacter = "InitialTextDelayPerCharacter";
    /// <summary>
    /// The Is-prefixed keys run from here to IsWounded. Several share a word stem with a bare key
    /// elsewhere in this class, such as IsAngry with Anger, IsHardened with Hardened and
    /// IsTraumatized with Trauma, yet each member of such a pair is a different string.
    /// </summary>
    public const string IsAngry = "IsAngry";
    public const string IsAnxious = "IsAnxious";
    public const string IsBadlyBullied = "IsBadlyBullied";
    public const string IsBeatUp = "IsBeatUp";
    public const string IsBoatInForest = "IsBoatInForest";
    public const string IsChristmas = "IsChristmas";
    public const string IsCrisisStarving = "IsCrisisStarving";
    public const string IsDirty = "IsDirty";
    public const string IsDistrustful = "IsDistrustful";
    public const string IsFairlyBullied = "IsFairlyBullied";
    public const string IsFull = "IsFull";
    public const string IsHappy = "IsHappy";
    public const string IsHardened = "IsHardened";
    /// <summary>
    /// The three IsHope keys put Is in front of the values in HopeTresholdKeys, so
    /// "IsHopeFirstWarning" and "HopeFirstWarning" are different strings, and a key from one class
    /// does not match a key from the other.
    /// </summary>
    public const string IsHopeFirstWarning = "IsHopeFirstWarning";
    public const string IsHopeLoseGame = "IsHopeLoseGame";
    public const string IsHopeSecondWarning = "IsHopeSecondWarning";
    public const string IsHungry = "IsHungry";
    public const string IsHurt = "IsHurt";
    /// <summary>
    /// IsMildlyBullied, IsFairlyBullied and IsBadlyBullied are three separate keys rather than
    /// values of one key, and AmountBullied near the top is another separate key.
    /// </summary>
    public const string IsMildlyBullied = "IsMildlyBullied";
    public const string IsNeedy = "IsNeedy";
    public const string IsNeglected = "IsNeglected";
    public const string IsNotClean = "IsNotClean";
    public const string IsOk = "IsOk";
    public const string IsOnGoingActivity = "IsOnGoingActivity";
    public const string IsPeckish = "IsPeckish";
    public const string IsSad = "IsSad";
    public const string IsShameful = "IsShameful";
    public const string IsSleeping = "IsSleeping";
    public const string IsSpawnableForest = "IsSpawnableForest";
    public const string IsStarving = "IsStarving";
    public const string IsTraumatized = "IsTraumatized";
    public const string IsTrustful = "IsTrustful";
    public const string IsWounded = "IsWounded";
    public const string KingVisit = "KingVisit";
    public const string KlausWarnedParade = "KlausWarnedParade";
    public const string KnowsThatThingsAreFixed = "KnowsThatThingsAreFixed";
    /// <summary>
    /// The Last-prefixed keys from here to LastSpawnableNavigation each hold their own name as
    /// text; LastDay is a different key from Day, and LastFoodFancy is a different key from
    /// FancyFood.
    /// </summary>
    public const string LastActivity = "LastActivity";
    public const string LastBakedFood = "LastBakedFood";
    public const string LastBakedIngredient = "LastBakedIngredient";
    public const string LastClothingEquipped = "LastClothingEquipped";
    public const string LastCraftedIngredient = "LastCraftedIngredient";
    public const string LastCraftedItem = "LastCraftedItem";
    public const string LastDay = "LastDay";
    public const string LastDrawingFound = "LastDrawingFound";
    public const string LastEatenFood = "LastEatenFood";
    public const string LastFoodFancy = "LastFoodFancy";
    public const string LastHairStyleEquipped = "LastHairStyleEquipped";
    public const string LastItemFished = "LastItemFished";
    public const string LastPickUpIngredient = "LastPickUpIngredient";
    public const string LastPickUpItem = "LastPickUpItem";
    public const string LastPineconeCollectedSeason = "LastPineconeCollectedSeason";
    public const string LastSpawnableNavigation = "LastSpawnableNavigation";
    public const string LateFromSchool = "LateFromSchool";
    public const string LivCalledMeATroll = "LivCalledMeATroll";
    /// <summary>
    /// This is the only key in this class under a Live2D/ path; GlobalEventMacroKeys also uses a
    /// Live2D segment, but only after a GlobalEvent/ root, so the strings never coincide.
    /// </summary>
    public const string Live2D_IsExpressionLocked = "Live2D/IsExpressionLocked";
    public const string LoseGameDisabled = "LoseGameDisabled";
    public const string MadeFoxBeforeXmas = "MadeFoxBeforeXmas";
    public const string MadeSnowman = "MadeSnowman";
    public const string MinorPeriod = "MinorPeriod";
    public const string Mood = "Mood";
    public const string MoodBar = "MoodBar";
    public const string Motion = "Motion";
    public const string NagDrawing = "NagDrawing";
    public const string NamedDay = "NamedDay";
    /// <summary>
    /// The Navigation keys form the paths Navigation/&lt;area&gt;/&lt;flag&gt;, where the area is
    /// Bathroom, Bedroom, Kitchen, Livingroom, Outside or Outside2. Each area has an IsAccessible
    /// key plus keys for single spots, such as "Navigation/Kitchen/IsTableAccessible".
    /// "Navigation/Outside/" is not a text prefix of any Outside2 key, although
    /// "Navigation/Outside" without the trailing slash is.
    /// </summary>
    public const string Navigation_Bathroom_IsAccessible = "Navigation/Bathroom/IsAccessible";
    public const string Navigation_Bathroom_IsBathAccessible = "Navigation/Bathroom/IsBathAccessible";
    public const string Navigation_Bathroom_IsSinkAccessible = "Navigation/Bathroom/IsSinkAccessible";
    public const string Navigation_Bedroom_IsAccessible = "Navigation/Bedroom/IsAccessible";
    public const string Navigation_Bedroom_IsBedAccessible = "Navigation/Bedroom/IsBedAccessible";
    public const string Navigation_Bedroom_IsClosetAccessible = "Navigation/Bedroom/IsClosetAccessible";
    public const string Navigation_Kitchen_IsAccessible = "Navigation/Kitchen/IsAccessible";
    public const string Navigation_Kitchen_IsCounterAccessible = "Navigation/Kitchen/IsCounterAccessible";
    public const string Navigation_Kitchen_IsTableAccessible = "Navigation/Kitchen/IsTableAccessible";
    public const string Navigation_Livingroom_IsAccessible = "Navigation/Livingroom/IsAccessible";
    public const string Navigation_Livingroom_IsWorkroomAccessible = "Navigation/Livingroom/IsWorkroomAccessible";
    /// <summary>
    /// Splitting this value on slashes gives two parts, whereas the area keys around it give three,
    /// so it has no area segment.
    /// </summary>
    public const string Navigation_NavigateTo = "Navigation/NavigateTo";
    public const string Navigation_Outside_IsAccessible = "Navigation/Outside/IsAccessible";
    public const string Navigation_Outside_IsOvertimeAccessible = "Navigation/Outside/IsOvertimeAccessible";
    public const string Navigation_Outside_IsSchoolAccessible = "Navigation/Outside/IsSchoolAccessible";
    public const string Navigation_Outside_IsSchoolRoadAccessible = "Navigation/Outside/IsSchoolRoadAccessible";
    public const string Navigation_Outside_IsSchoolYardAccessible = "Navigation/Outside/IsSchoolYardAccessible";
    public const string Navigation_Outside_IsShopAccessible = "Navigation/Outside/IsShopAccessible";
    public const string Navigation_Outside_IsWorkAccessible = "Navigation/Outside/IsWorkAccessible";
    public const string Navigation_Outside2_IsAccessible = "Navigation/Outside2/IsAccessible";
    public const string Navigation_Outside2_IsForestAccessible = "Navigation/Outside2/IsForestAccessible";
    public const string Navigation_Outside2_IsGrandparentsInsideAccessible = "Navigation/Outside2/IsGrandparentsInsideAccessible";
    public const string Navigation_Outside2_IsGrandparentsOutsideAccessible = "Navigation/Outside2/IsGrandparentsOutsideAccessible";
    public const string Navigation_Outside2_IsLakeAccessible = "Navigation/Outside2/IsLakeAccessible";
    public const string Navigation_Outside2_IsTrainAccessible = "Navigation/Outside2/IsTrainAccessible";
    public const string NewspaperCraftingPieces = "NewspaperCraftingPieces";
    public const string NextMailToRead = "NextMailToRead";
    public const string NoBallTalk = "NoBallTalk";
    public const string NoBatheTalk = "NoBatheTalk";
    public const string NoEatTalk = "NoEatTalk";
    public const string NoParade = "NoParade";
    public const string NormalFood = "NormalFood";
    public const string Normality = "Normality";
    public const string NoTickleTalk = "NoTickleTalk";
    public const string Numbed = "Numbed";
    public const string NumPorridge = "NumPorridge";
    public const string NumSandwich = "NumSandwich";
    public const string Open = "Open";
    public const string OpenedGiftEarly = "OpenedGiftEarly";
    public const string Parenting = "Parenting";
    public const string ParentingStyle = "ParentingStyle";
    public const string PeriodOfDay = "PeriodOfDay";
    public const string PiggybankAmount = "PiggybankAmount";
    public const string PiggySaved = "PiggySaved";
    public const string Place = "Place";
    public const string PlasterCount = "PlasterCount";
    public const string Play = "Play";
    public const string PlayAlone = "PlayAlone";
    public const string PlayedOutsideD172 = "PlayedOutsideD172";
    public const string PlayedWithBall = "PlayedWithBall";
    public const string PlayWithFriends = "PlayWithFriends";
    public const string PlayWithLiv = "PlayWithLiv";
    public const string PositiveCount = "PositiveCount";
    public const string PreviousStockingDate = "PreviousStockingDate";
    public const string PromiseDay76 = "PromiseDay76";
    public const string PromisedBackpack = "PromisedBackpack";
    public const string PromisedFlag = "PromisedFlag";
    public const string PromiseHelpHomework = "PromiseHelpHomework";
    public const string PromisePlayWithBallPromiseKept = "PromisePlayWithBallPromiseKept";
    public const string PromiseRatio = "PromiseRatio";
    public const string ProtectiveCount = "ProtectiveCount";
    public const string RemasterDialogue_PickingFlowers = "RemasterDialogue_PickingFlowers";
    public const string RepeatFoodCount = "RepeatFoodCount";
    public const string Sadness = "Sadness";
    public const string SchoolHopes = "SchoolHopes";
    public const string SchoolWarned = "SchoolWarned";
    public const string Season = "Season";
    public const string SellDrawings = "SellDrawings";
    public const string Shame = "Shame";
    public const string ShoppingCart = "ShoppingCart";
    public const string ShowAllTextInstantlyOnDialoguePress = "ShowAllTextInstantlyOnDialoguePress";
    public const string ShowBackpack = "ShowBackpack";
    public const string ShowBackpackBroken = "ShowBackpackBroken";
    public const string ShowCakeIngredients = "ShowCakeIngredients";
    public const string ShowCoat = "ShowCoat";
    public const string ShowPiggybankRobbery = "ShowPiggybankRobbery";
    public const string ShowRibbon = "ShowRibbon";
    public const string ShowRippedClothing = "ShowRippedClothing";
    public const string ShowScarf = "ShowScarf";
    public const string ShowUntiedRope = "ShowUntiedRope";
    public const string SkippedSchoolSickdays = "SkippedSchoolSickdays";
    public const string SnowmanDayPlaced = "SnowmanDayPlaced";
    public const string SpedUpTextDelayPerCharacter = "SpedUpTextDelayPerCharacter";
    public const string StayedHomeWithSickChild = "StayedHomeWithSickChild";
    public const string StomachFull = "StomachFull";
    /// <summary>
    /// The Story_Day keys keep underscores and a three-digit zero-padded day in their text. The two
    /// keys for day 030 share the "Story_Day_030_" start and differ only after it.
    /// </summary>
    public const string Story_Day_030_Generic_Evening = "Story_Day_030_Generic_Evening";
    public const string Story_Day_030_Start = "Story_Day_030_Start";
    public const string Story_Day_042_Mended = "Story_Day_042_Mended";
    public const string Story_Day_055_StartOfChapter = "Story_Day_055_StartOfChapter";
    public const string StudyingOnBed = "StudyingOnBed";
    public const string TheyWillComeAround = "TheyWillComeAround";
    public const string ThingsFixed = "ThingsFixed";
    public const string ThinkFatherIsNazi = "ThinkFatherIsNazi";
    public const string TimeAndPlace = "TimeAndPlace";
    public const string TimesWorkedOvertime = "TimesWorkedOvertime";
    /// <summary>
    /// The Today/ keys split into two parts on slashes, except "Today/Food/HasEatenDinner", which
    /// splits into three. "Today/HasWorked" is also a text prefix of "Today/HasWorkedOvertime".
    /// </summary>
    public const string Today_Food_HasEatenDinner = "Today/Food/HasEatenDinner";
    public const string Today_HasChangeCloths = "Today/HasChangeCloths";
    public const string Today_HasPlayedBall = "Today/HasPlayedBall";
    public const string Today_HasVisitedShop = "Today/HasVisitedShop";
    public const string Today_HasWorked = "Today/HasWorked";
    public const string Today_HasWorkedOvertime = "Today/HasWorkedOvertime";
    public const string ToldAboutGrandparents = "ToldAboutGrandparents";
    public const string ToldToIgnore = "ToldToIgnore";
    public const string Trauma = "Trauma";
    /// <summary>
    /// The four TraumatizedFor keys end in Bath, Eat, PlayBall and Tickle, which are close to the
    /// words in NoBatheTalk, NoEatTalk, NoBallTalk and NoTickleTalk, but every one of these eight
    /// keys is its own string.
    /// </summary>
    public const string TraumatizedForBath = "TraumatizedForBath";
    public const string TraumatizedForEat = "TraumatizedForEat";
    public const string TraumatizedForPlayBall = "TraumatizedForPlayBall";
    public const string TraumatizedForTickle = "TraumatizedForTickle";
    public const string TravelingHome = "TravelingHome";
    public const string TruthAboutSchool = "TruthAboutSchool";
    public const string Unavailable = "Unavailable";
    public const string UnderBed = "UnderBed";
    public const string Utility_ListeningToTransition = "Utility/ListeningToTransition";
    public const string VisitingFriends = "VisitingFriends";
    public const string WarnedAboutGerman = "WarnedAboutGerman";
    public const string WarnedAboutOvertime = "WarnedAboutOvertime";
    public const string WasStarving = "WasStarving";
    public const string WeAreLeaving = "WeAreLeaving";
    public const string Weather = "Weather";
    public const string WentIntoStarvingMode = "WentIntoStarvingMode";
}
