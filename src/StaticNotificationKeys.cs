/// <summary>
/// Groups string keys into static classes by category, such as mail, navigation, traits and
/// tutorials, plus one delegate type for property-change callbacks. Every constant's value is
/// spelled exactly like its identifier, casing and underscores included, so a key found in data can
/// be matched to its C# name. Because these are const fields, each value is compiled into every
/// call site that reads it, so changing a value means rebuilding each assembly that uses it. The
/// classes hold no state and need no setup or call order. Several values appear in more than one
/// class, and such values compare equal.
/// </summary>
public static class MailNotificationKeys
{
	/// <summary>
	/// The digit in each AnswerFrom key is part of the string. To an ordinal comparison,
	/// AnswerFromAunt1Letter and AnswerFromAunt2Letter are unrelated keys, and nothing here derives
	/// one from the other.
	/// </summary>
	public const string AnswerFromAunt1Letter = "AnswerFromAunt1Letter";
	public const string AnswerFromAunt2Letter = "AnswerFromAunt2Letter";
	public const string AnswerFromAunt3Letter = "AnswerFromAunt3Letter";
	public const string AnswerFromFather1Letter = "AnswerFromFather1Letter";
	public const string AnswerFromFather2Letter = "AnswerFromFather2Letter";
	public const string CinemaComedy = "CinemaComedy";
	public const string DefectedGenes = "DefectedGenes";
	/// <summary>
	/// Same string as TutorialNotificationKeys.DemandKeepChildAway. If keys from both classes are
	/// put in one string-keyed collection, the two collide.
	/// </summary>
	public const string DemandKeepChildAway = "DemandKeepChildAway";
	public const string GermanLanguage = "GermanLanguage";
	public const string GotJob = "GotJob";
	public const string LetterDetention = "LetterDetention";
	public const string LetterLivSorry = "LetterLivSorry";
	public const string LetterSkipping = "LetterSkipping";
	public const string LivMissedBirthday = "LivMissedBirthday";
	public const string MotherAnswerLetter = "MotherAnswerLetter";
	public const string MotherHonestAnswerLetter = "MotherHonestAnswerLetter";
	public const string Newspaper = "Newspaper";
	public const string NordicCouncil = "NordicCouncil";
	public const string NorwayUnited = "NorwayUnited";
	/// <summary>
	/// Same string as TraitKeys.Overtime, so the value alone does not tell which category it came
	/// from.
	/// </summary>
	public const string Overtime = "Overtime";
	public const string PrivateLetter = "PrivateLetter";
	public const string RampagingCat = "RampagingCat";
	public const string RedcrossAnswer = "RedcrossAnswer";
	/// <summary>
	/// TestMailEntry, TestPrivateLetter and TestPrivateNewspaper are ordinary constants; nothing in
	/// this class separates them from the other keys.
	/// </summary>
	public const string TestMailEntry = "TestMailEntry";
	public const string TestPrivateLetter = "TestPrivateLetter";
	public const string TestPrivateNewspaper = "TestPrivateNewspaper";
	public const string XmasDiscounts = "XmasDiscounts";
	public const string XmasTimes = "XmasTimes";
}

/// <summary>
/// Six keys, each a non-zero TimeOfDayPeriod member name with TimePeriod appended. For example,
/// Night (32) pairs with NightTimePeriod by name only. These strings carry none of the enum's bit
/// values, so combining or masking periods has to go through the enum, not these keys.
/// </summary>
public static class MajorTimePeriodKeys
{
	public const string AfternoonTimePeriod = "AfternoonTimePeriod";
	public const string EveningOvertimeTimePeriod = "EveningOvertimeTimePeriod";
	public const string EveningTimePeriod = "EveningTimePeriod";
	public const string MorningTimePeriod = "MorningTimePeriod";
	public const string NightTimePeriod = "NightTimePeriod";
	public const string NoonTimePeriod = "NoonTimePeriod";
}
 

/// <summary>
/// A single key. Its class name shares the Memory prefix with
/// NotificationConfigKeys.MemoryNotification.
/// </summary>
public static class MemoryNotificationKeys
{
	public const string Remember = "Remember";
}

/// <summary>
/// Keys for places and navigation targets. C# string equality is ordinal and case-sensitive, so
/// "livingroom" would not match Livingroom.
/// </summary>
public static class NavigationKeys
{
	/// <summary>
	/// All and OutsideAll are plain strings like the rest; nothing in this class gives them a wider
	/// meaning than any other key.
	/// </summary>
	public const string All = "All";
	public const string Bathroom = "Bathroom";
	public const string Bed = "Bed";
	public const string Bedroom = "Bedroom";
	public const string Closet = "Closet";
	public const string Counter = "Counter";
	public const string FindDrawing = "FindDrawing";
	public const string Forest = "Forest";
	/// <summary>
	/// Forest and Forest2 are separate keys, and the same holds for Outside and Outside2. The
	/// trailing digit is never parsed here, so a caller wanting Forest2 must name it directly.
	/// </summary>
	public const string Forest2 = "Forest2";
	public const string GrandparentsInside = "GrandparentsInside";
	public const string GrandparentsOutside = "GrandparentsOutside";
	public const string HideAndSeek = "HideAndSeek";
	public const string Inside = "Inside";
	public const string InsideBuilding = "InsideBuilding";
	public const string Kitchen = "Kitchen";
	public const string Lake = "Lake";
	public const string Livingroom = "Livingroom";
	public const string NavBar = "NavBar";
	public const string Outside = "Outside";
	public const string Outside2 = "Outside2";
	public const string OutsideAll = "OutsideAll";
	/// <summary>
	/// Same string as NoteNotificationKeys.School, so a lookup keyed on the string alone cannot
	/// tell the two apart.
	/// </summary>
	public const string School = "School";
	public const string SchoolRoad = "SchoolRoad";
	public const string SchoolYard = "SchoolYard";
	public const string Shop = "Shop";
	public const string Sink = "Sink";
	public const string Table = "Table";
	public const string Train = "Train";
	public const string Tub = "Tub";
	public const string Work = "Work";
	public const string Workroom = "Workroom";
}
 

/// <summary>
/// Keys for note notifications. The class name shares the Note prefix with
/// NotificationConfigKeys.NoteNotification, and its values are matched exactly like the other
/// classes' values.
/// </summary>
public static class NoteNotificationKeys
{
	public const string AffectedHardened = "AffectedHardened";
	public const string AffectedLessTrust = "AffectedLessTrust";
	public const string AffectedMoreTrust = "AffectedMoreTrust";
	public const string AffectedSoftened = "AffectedSoftened";
	public const string AskVicor = "AskVicor";
	public const string ChildGone = "ChildGone";
	public const string ChildNotHome = "ChildNotHome";
	public const string CraftingMaterial = "CraftingMaterial";
	public const string FatherLetter = "FatherLetter";
	public const string GoneToSchool = "GoneToSchool";
	public const string JournalNote = "JournalNote";
	public const string LateOutsideGoHome = "LateOutsideGoHome";
	public const string LetterOfNotice = "LetterOfNotice";
	public const string LettersToWrite = "LettersToWrite";
	public const string MandatoryActivity = "MandatoryActivity";
	public const string MoneyMissing = "MoneyMissing";
	public const string NotEnoughMoney = "NotEnoughMoney";
	public const string PhotoNote = "PhotoNote";
	/// <summary>
	/// PiggyBank10 capitalizes Bank, while PiggybankInvestigate and PiggybankNoise do not. Under
	/// case-sensitive comparison, a lookup must use each spelling exactly, so "Piggybank10" would
	/// match nothing.
	/// </summary>
	public const string PiggyBank10 = "PiggyBank10";
	public const string PiggybankInvestigate = "PiggybankInvestigate";
	public const string PiggybankNoise = "PiggybankNoise";
	/// <summary>
	/// The underscore in QA_NoteTest is an ordinary character of the value, not a separator
	/// anything here splits on.
	/// </summary>
	public const string QA_NoteTest = "QA_NoteTest";
	public const string RemasterPaperHatAndGlasses = "RemasterPaperHatAndGlasses";
	/// <summary>
	/// Same string as NavigationKeys.School; the two compare equal wherever they meet.
	/// </summary>
	public const string School = "School";
	public const string SomethingHappened = "SomethingHappened";
	public const string TooSick = "TooSick";
	public const string Traumatized = "Traumatized";
	public const string UrineSmell = "UrineSmell";
	public const string WriteFather = "WriteFather";
	public const string WriteGrandparents = "WriteGrandparents";
	public const string WriteMother = "WriteMother";
}
 

/// <summary>
/// Seven configuration keys. Five of them share a prefix with a key class in this file: Mail,
/// Memory, Note, OutOfResource and Tutorial, each followed by NotificationKeys in the class name.
/// The pairing is by name only; no code here maps a config key to its class.
/// </summary>
public static class NotificationConfigKeys
{
	public const string ActivityPromptNotification = "ActivityPromptNotification";
	public const string GameAlertNotification = "GameAlertNotification";
	public const string MailNotification = "MailNotification";
	public const string MemoryNotification = "MemoryNotification";
	public const string NoteNotification = "NoteNotification";
	public const string OutOfResourceNotification = "OutOfResourceNotification";
	public const string TutorialNotification = "TutorialNotification";
}
 

/// <summary>
/// A single key, Money, whose class name shares a prefix with
/// NotificationConfigKeys.OutOfResourceNotification.
/// </summary>
public static class OutOfResourceNotificationKeys
{
	public const string Money = "Money";
}
 

/// <summary>
/// Page rule keys mix underscores and trailing digits. Both are ordinary characters of the string,
/// so Aryan_Race2 is a separate key and is not derived from Aryan_Race.
/// </summary>
public static class PageRuleKeys
{
	public const string Aryan_Race = "Aryan_Race";
	public const string Aryan_Race2 = "Aryan_Race2";
	public const string Brothers = "Brothers";
	public const string Coverpage = "Coverpage";
	public const string Deadliest_War = "Deadliest_War";
	public const string Documents = "Documents";
	public const string Documents2 = "Documents2";
	public const string End_Of_War = "End_Of_War";
	public const string Father_Answer = "Father_Answer";
	public const string Feel_Helpless = "Feel_Helpless";
	public const string Girls_Mistreated = "Girls_Mistreated";
	public const string Girls_Mistreated2 = "Girls_Mistreated2";
	public const string Godthaab = "Godthaab";
	public const string Hatred_Nazis = "Hatred_Nazis";
	public const string Hatred_Nazis2 = "Hatred_Nazis2";
	/// <summary>
	/// The zero-padded numbers are literal text. A key built as "HistoricalTest" + 2 gives
	/// HistoricalTest2, which matches none of these four.
	/// </summary>
	public const string HistoricalTest02 = "HistoricalTest02";
	public const string HistoricalTest04 = "HistoricalTest04";
	public const string HistoricalTest05 = "HistoricalTest05";
	public const string HistoricalTest06 = "HistoricalTest06";
	public const string Journal_Intro = "Journal_Intro";
	public const string Journal_Intro2 = "Journal_Intro2";
	public const string King_Visit = "King_Visit";
	public const string Lebensborn_Child = "Lebensborn_Child";
	public const string Mother_Help = "Mother_Help";
	/// <summary>
	/// The value keeps the lowercase s of its name. C# string equality is ordinal and
	/// case-sensitive, so Mother_Too_Scared with a capital S would not match it.
	/// </summary>
	public const string Mother_Too_scared = "Mother_Too_scared";
	public const string Nazi_Father = "Nazi_Father";
	public const string Norwegian_Women = "Norwegian_Women";
	public const string Other_Sources = "Other_Sources";
	public const string Parade = "Parade";
	public const string Parenting = "Parenting";
	public const string Retarded = "Retarded";
	public const string The_Church = "The_Church";
	public const string The_King = "The_King";
	public const string The_King2 = "The_King2";
	public const string This_Place = "This_Place";
	/// <summary>
	/// Same string as TraitKeys.Unspeakable, so the value alone does not show which class it came
	/// from.
	/// </summary>
	public const string Unspeakable = "Unspeakable";
	public const string Wont_Work = "Wont_Work";
	public const string You_Have_Changed = "You_Have_Changed";
	public const string Your_Aunt = "Your_Aunt";
	public const string Your_Father = "Your_Father";
	public const string Your_Grandparents = "Your_Grandparents";
	public const string Your_Mother = "Your_Mother";
	public const string Your_Mother_Scared = "Your_Mother_Scared";
	public const string Your_Mother_Scared2 = "Your_Mother_Scared2";
	public const string Your_Mother2 = "Your_Mother2";
}
 

/// <summary>
/// Five keys, each ending in Stocking: four named after seasons plus FlowersStocking. No order
/// among the seasons is encoded in the strings.
/// </summary>
public static class PickUpStockerKeys
{
	public const string AutumnStocking = "AutumnStocking";
	public const string FlowersStocking = "FlowersStocking";
	public const string SpringStocking = "SpringStocking";
	public const string SummerStocking = "SummerStocking";
	public const string WinterStocking = "WinterStocking";
}
 

/// <summary>
/// Each key ends in Promise. PlayWithBallPromise and ReadStoryPromise are TraitKeys.PlayWithBall
/// and TraitKeys.ReadStory with that suffix added. ChangeClothesRedPromise also inserts Red after
/// TraitKeys.ChangeClothes, so stripping the suffix does not always give a trait key.
/// </summary>
public static class PromiseActivityKeys
{
	public const string ChangeClothesRedPromise = "ChangeClothesRedPromise";
	public const string PlayWithBallPromise = "PlayWithBallPromise";
	public const string ReadStoryPromise = "ReadStoryPromise";
}
 

/// <summary>
/// Handlers receive the object that raised the change and the changed property's name as a string,
/// and return nothing. As with any multicast delegate, combined handlers run in the order they were
/// added, and an exception in one stops the handlers after it.
/// </summary>
public delegate void SROptionsPropertyChanged(object sender, string propertyName);
 

/// <summary>
/// Holds 225 trait keys, the largest set here. Several form families, such as Brief/BriefVery,
/// ChapterNPermanent, StartOfChapterN and Told/NotTold with Early and Late variants. Each member of
/// a family is its own full string, not a base plus a parsed modifier.
/// </summary>
public static class TraitKeys
{
	public const string AbuseDrawingFound = "AbuseDrawingFound";
	public const string AcedTest = "AcedTest";
	public const string AcedTestOvertime = "AcedTestOvertime";
	public const string ActivityWithPlayer = "ActivityWithPlayer";
	public const string AfterSayingNoToFriends = "AfterSayingNoToFriends";
	public const string AlmostSuffocated = "AlmostSuffocated";
	public const string AwkwardGrandparents = "AwkwardGrandparents";
	public const string BackpackRuined = "BackpackRuined";
	public const string BackpackRuinedHardened = "BackpackRuinedHardened";
	public const string BastardDayLied = "BastardDayLied";
	public const string BastardDayNo = "BastardDayNo";
	public const string BastardDayToldTruth = "BastardDayToldTruth";
	public const string BeatenUp = "BeatenUp";
	public const string BeenAbused = "BeenAbused";
	public const string BeenAbusedLast = "BeenAbusedLast";
	public const string BeenAbusedToday = "BeenAbusedToday";
	public const string BelievePlayerThatNothingBadWillHappen = "BelievePlayerThatNothingBadWillHappen";
	public const string Birthday = "Birthday";
	public const string BooksRuined = "BooksRuined";
	public const string BooksRuinedHardened = "BooksRuinedHardened";
	public const string BoringFood = "BoringFood";
	public const string BoughtFlag = "BoughtFlag";
	public const string BowRuined = "BowRuined";
	public const string BowRuinedNotWarned = "BowRuinedNotWarned";
	public const string BowRuinedWarned = "BowRuinedWarned";
	public const string BPresentBall = "BPresentBall";
	/// <summary>
	/// Brief keys come in four emotions, each with a Very variant, such as BriefAngry and
	/// BriefVeryAngry. The two are separate strings, and nothing here ranks one above the other.
	/// </summary>
	public const string BriefAngry = "BriefAngry";
	public const string BriefAnxious = "BriefAnxious";
	public const string BriefSad = "BriefSad";
	public const string BriefShameful = "BriefShameful";
	public const string BriefVeryAngry = "BriefVeryAngry";
	public const string BriefVeryAnxious = "BriefVeryAnxious";
	public const string BriefVerySad = "BriefVerySad";
	public const string BriefVeryShameful = "BriefVeryShameful";
	public const string Broken = "Broken";
	public const string BrokenPromise = "BrokenPromise";
	public const string BuildSnowman = "BuildSnowman";
	public const string Bullied = "Bullied";
	public const string CalledBastard = "CalledBastard";
	public const string CaughtStealing = "CaughtStealing";
	public const string CaughtStealingImmediate = "CaughtStealingImmediate";
	public const string ChangeClothes = "ChangeClothes";
	public const string ChangeHair = "ChangeHair";
	/// <summary>
	/// Permanent emotion keys exist only for chapters 1, 2, 4 and 6, with Angry, Anxious and Sad
	/// for each. A key built from chapter 3 and Sad, Chapter3PermanentSad, matches none of them.
	/// </summary>
	public const string Chapter1PermanentAngry = "Chapter1PermanentAngry";
	public const string Chapter1PermanentAnxious = "Chapter1PermanentAnxious";
	public const string Chapter1PermanentSad = "Chapter1PermanentSad";
	public const string Chapter2PermanentAngry = "Chapter2PermanentAngry";
	public const string Chapter2PermanentAnxious = "Chapter2PermanentAnxious";
	public const string Chapter2PermanentSad = "Chapter2PermanentSad";
	public const string Chapter4PermanentAngry = "Chapter4PermanentAngry";
	public const string Chapter4PermanentAnxious = "Chapter4PermanentAnxious";
	public const string Chapter4PermanentSad = "Chapter4PermanentSad";
	public const string Chapter6PermanentAngry = "Chapter6PermanentAngry";
	public const string Chapter6PermanentAnxious = "Chapter6PermanentAnxious";
	public const string Chapter6PermanentSad = "Chapter6PermanentSad";
	public const string ChristmasCheer = "ChristmasCheer";
	public const string ChristmasHam = "ChristmasHam";
	public const string ChristmasPresentFox = "ChristmasPresentFox";
	public const string ChristmasSoon = "ChristmasSoon";
	public const string ComfortedByPlayer = "ComfortedByPlayer";
	public const string ConfrontedWithAbuse = "ConfrontedWithAbuse";
	public const string CookFood = "CookFood";
	public const string CraftBuff = "CraftBuff";
	public const string CraftItems = "CraftItems";
	public const string CrisisHunger = "CrisisHunger";
	public const string DetentionAwkward = "DetentionAwkward";
	public const string DetentionScary = "DetentionScary";
	public const string DidNotHaveToGoToSchool = "DidNotHaveToGoToSchool";
	public const string DisappointedInSchool = "DisappointedInSchool";
	public const string DoHomework = "DoHomework";
	public const string Draw = "Draw";
	public const string DrawingAbuse = "DrawingAbuse";
	public const string EatBadFood = "EatBadFood";
	public const string EatBadFoodRepeatedly = "EatBadFoodRepeatedly";
	public const string EatFancyFood = "EatFancyFood";
	public const string EatGoodFood = "EatGoodFood";
	public const string EmotionallyScarredPermanent = "EmotionallyScarredPermanent";
	public const string EndAnxious = "EndAnxious";
	public const string EndHate = "EndHate";
	public const string EndSad = "EndSad";
	public const string ExcitedAboutTrains = "ExcitedAboutTrains";
	public const string FancyFood = "FancyFood";
	public const string FearOfAbuser = "FearOfAbuser";
	public const string FeelingAngry = "FeelingAngry";
	public const string FeelingAnxious = "FeelingAnxious";
	public const string FeelingEvenLessHappy = "FeelingEvenLessHappy";
	public const string FeelingHappy = "FeelingHappy";
	public const string FeelingLessHappy = "FeelingLessHappy";
	public const string FeelingSad = "FeelingSad";
	public const string FeelingShameful = "FeelingShameful";
	public const string FeelsLikeATroll = "FeelsLikeATroll";
	public const string FoundByPlayer = "FoundByPlayer";
	public const string GermanKid = "GermanKid";
	public const string GoFishing = "GoFishing";
	public const string GoodNatured = "GoodNatured";
	public const string GotANewFriendPermanenthappy = "GotANewFriendPermanenthappy";
	public const string GotBackpack = "GotBackpack";
	public const string GotBackpackReaction = "GotBackpackReaction";
	public const string HappyAboutGrades = "HappyAboutGrades";
	public const string Hardened = "Hardened";
	public const string HasFriends = "HasFriends";
	public const string HasNoFriends = "HasNoFriends";
	public const string HasPlayer = "HasPlayer";
	public const string HasToGoBack = "HasToGoBack";
	public const string Hate = "Hate";
	public const string HatedByGrandparents = "HatedByGrandparents";
	/// <summary>
	/// Same string as NavigationKeys.HideAndSeek; both compare equal in any shared string-keyed
	/// lookup.
	/// </summary>
	public const string HideAndSeek = "HideAndSeek";
	public const string HopeFromLiv = "HopeFromLiv";
	public const string Hungry = "Hungry";
	public const string HurtByNewTeacher = "HurtByNewTeacher";
	public const string Insulted = "Insulted";
	public const string InsultedAddedBuff = "InsultedAddedBuff";
	public const string IsHardened = "IsHardened";
	public const string IsSick = "IsSick";
	public const string ItIsSnowing = "ItIsSnowing";
	public const string KidsNice = "KidsNice";
	public const string KidsThreaten = "KidsThreaten";
	public const string KidsThreatenImmediate = "KidsThreatenImmediate";
	public const string LearnsAboutGrandparents = "LearnsAboutGrandparents";
	public const string Leaving = "Leaving";
	public const string LetterToTeacherShamed = "LetterToTeacherShamed";
	public const string LivFriend = "LivFriend";
	public const string LostFriends = "LostFriends";
	public const string LostFriendsHardened = "LostFriendsHardened";
	public const string LostLivFirstReaction = "LostLivFirstReaction";
	public const string LostLivHardened = "LostLivHardened";
	public const string LostLivHardenedRevealed = "LostLivHardenedRevealed";
	public const string LostLivOpen = "LostLivOpen";
	public const string MadeGoToSchoolSick = "MadeGoToSchoolSick";
	public const string MissingLiv = "MissingLiv";
	public const string MotherDisappointment = "MotherDisappointment";
	public const string MotherRejection = "MotherRejection";
	public const string MustSayNoToFriends = "MustSayNoToFriends";
	public const string NervousAboutBullies = "NervousAboutBullies";
	public const string NiceTeacher = "NiceTeacher";
	public const string NiceWordsFromTeacher = "NiceWordsFromTeacher";
	public const string NoMoreFriendsAgain = "NoMoreFriendsAgain";
	public const string NoPoint = "NoPoint";
	/// <summary>
	/// NotToldAboutFather and ToldAboutFather each come with Early and Late variants. The base key
	/// and its two variants are three distinct strings, and none contains another as a parsed part.
	/// </summary>
	public const string NotToldAboutFather = "NotToldAboutFather";
	public const string NotToldAboutFatherEarly = "NotToldAboutFatherEarly";
	public const string NotToldAboutFatherLate = "NotToldAboutFatherLate";
	public const string Ostracized = "Ostracized";
	public const string OutedByTeacher = "OutedByTeacher";
	/// <summary>
	/// Same string as MailNotificationKeys.Overtime. OvertimeRepeatedly and the WorkedOvertime keys
	/// are separate strings that merely start with or contain this word.
	/// </summary>
	public const string Overtime = "Overtime";
	public const string OvertimeRepeatedly = "OvertimeRepeatedly";
	public const string ParadeDay = "ParadeDay";
	public const string ParadeSoon = "ParadeSoon";
	public const string PickFood = "PickFood";
	public const string PlayerComfort = "PlayerComfort";
	public const string PlayerDidNotProtect = "PlayerDidNotProtect";
	public const string PlayerDidNotWarn = "PlayerDidNotWarn";
	public const string PlayerForgive = "PlayerForgive";
	public const string PlayerLiedAboutNothingBadHappening = "PlayerLiedAboutNothingBadHappening";
	public const string PlayerRefusesParade = "PlayerRefusesParade";
	public const string PlayerRefusesParadeHardened = "PlayerRefusesParadeHardened";
	public const string PlayerRefusesParadeImmediate = "PlayerRefusesParadeImmediate";
	public const string PlayerRefusesParadeLong = "PlayerRefusesParadeLong";
	public const string PlayerTalkOfHope = "PlayerTalkOfHope";
	public const string PlayerTalkOfNoHopePermanent = "PlayerTalkOfNoHopePermanent";
	public const string PlayerTrust = "PlayerTrust";
	public const string PlayWithBall = "PlayWithBall";
	public const string PlayWithBoat = "PlayWithBoat";
	public const string Polite = "Polite";
	public const string PromisedToTakeCare = "PromisedToTakeCare";
	public const string ReadStory = "ReadStory";
	public const string ReceivePresent = "ReceivePresent";
	public const string RefusedToSeeKing = "RefusedToSeeKing";
	public const string RuinedXmas = "RuinedXmas";
	public const string Run = "Run";
	public const string SadBuff = "SadBuff";
	public const string ScaredOfSchool = "ScaredOfSchool";
	public const string ScaredOfTeacherPunishment = "ScaredOfTeacherPunishment";
	public const string SchoolItemFixed = "SchoolItemFixed";
	public const string SeingKing = "SeingKing";
	/// <summary>
	/// Same string as TutorialNotificationKeys.ShakePiggybank, so the two collide if stored under
	/// one string key.
	/// </summary>
	public const string ShakePiggybank = "ShakePiggybank";
	public const string ShamedTeacherFeelAlone = "ShamedTeacherFeelAlone";
	public const string SmarterThanBullies = "SmarterThanBullies";
	public const string SnowBaskedBetter = "SnowBaskedBetter";
	public const string SnowBaskedRough = "SnowBaskedRough";
	public const string SpendingTimeWithPlayer = "SpendingTimeWithPlayer";
	public const string SpringTime = "SpringTime";
	/// <summary>
	/// StartOfChapter keys run from 1 to 6 with no gaps. A key formatted as $"StartOfChapter{n}"
	/// matches for n from 1 through 6 and for nothing else.
	/// </summary>
	public const string StartOfChapter1 = "StartOfChapter1";
	public const string StartOfChapter2 = "StartOfChapter2";
	public const string StartOfChapter3 = "StartOfChapter3";
	public const string StartOfChapter4 = "StartOfChapter4";
	public const string StartOfChapter5 = "StartOfChapter5";
	public const string StartOfChapter6 = "StartOfChapter6";
	public const string Starving = "Starving";
	public const string StealingMoney = "StealingMoney";
	public const string StillHurtByNewTeacher = "StillHurtByNewTeacher";
	public const string TeacherActingStrange = "TeacherActingStrange";
	public const string TeacherActuallyHelpedHim = "TeacherActuallyHelpedHim";
	public const string TeacherActuallyHelpedHimHardened = "TeacherActuallyHelpedHimHardened";
	public const string TeacherIsSoNice = "TeacherIsSoNice";
	public const string TeacherMightLeave = "TeacherMightLeave";
	public const string TeacherPromisesParade = "TeacherPromisesParade";
	public const string TeacherWillLeave = "TeacherWillLeave";
	public const string TeacherWillLeaveImmediate = "TeacherWillLeaveImmediate";
	public const string TeacherWillLeaveLong = "TeacherWillLeaveLong";
	public const string Teased = "Teased";
	public const string TellAboutFamily = "TellAboutFamily";
	public const string TiedUpInTree = "TiedUpInTree";
	public const string TiredAndSad = "TiredAndSad";
	public const string TiredOfFeelingScared = "TiredOfFeelingScared";
	public const string ToldAboutFather = "ToldAboutFather";
	public const string ToldAboutFatherEarly = "ToldAboutFatherEarly";
	public const string ToldAboutFatherLate = "ToldAboutFatherLate";
	public const string ToldAboutNazi = "ToldAboutNazi";
	public const string Tormented = "Tormented";
	public const string TraumaticEvent = "TraumaticEvent";
	/// <summary>
	/// Same string as PageRuleKeys.Unspeakable. UnspeakableDay2 and UnspeakableDay3 append Day2 and
	/// Day3 to it as literal text.
	/// </summary>
	public const string Unspeakable = "Unspeakable";
	public const string UnspeakableDay2 = "UnspeakableDay2";
	public const string UnspeakableDay3 = "UnspeakableDay3";
	public const string UrineScene = "UrineScene";
	public const string WarnedAboutGerman = "WarnedAboutGerman";
	public const string WarnedAboutSchool = "WarnedAboutSchool";
	public const string WetClothes = "WetClothes";
	/// <summary>
	/// Only the numbers 1, 2 and 3 exist, so "WorkedOvertime" + 4 matches no key.
	/// </summary>
	public const string WorkedOvertime1 = "WorkedOvertime1";
	public const string WorkedOvertime2 = "WorkedOvertime2";
	public const string WorkedOvertime3 = "WorkedOvertime3";
	public const string WorriedAboutGrandparents = "WorriedAboutGrandparents";
	public const string WorriedAboutNewTeacher = "WorriedAboutNewTeacher";
	public const string WorriedAboutPlayer = "WorriedAboutPlayer";
	public const string XmasPreparations = "XmasPreparations";
	public const string YelledAt = "YelledAt";
}
 

/// <summary>
/// Eight values here equal NavigationKeys values: Bathroom, Bedroom, Closet, Counter, Forest,
/// Kitchen, Outside and Sink. DemandKeepChildAway also equals a mail key, and ShakePiggybank equals
/// a trait key. These pairs compare equal, so mixing categories in one string-keyed store merges
/// them.
/// </summary>
public static class TutorialNotificationKeys
{
	public const string Ball = "Ball";
	public const string Bathroom = "Bathroom";
	public const string Bedroom = "Bedroom";
	public const string Book = "Book";
	public const string Closet = "Closet";
	public const string Comfort = "Comfort";
	public const string Cooking = "Cooking";
	public const string Counter = "Counter";
	public const string DayOff = "DayOff";
	public const string DemandKeepChildAway = "DemandKeepChildAway";
	public const string EndOfDemo = "EndOfDemo";
	public const string FatherInformation = "FatherInformation";
	public const string Forest = "Forest";
	public const string FreeTime = "FreeTime";
	public const string GoToSchool = "GoToSchool";
	public const string GoToWork = "GoToWork";
	public const string Journal = "Journal";
	public const string Kitchen = "Kitchen";
	public const string Lamp = "Lamp";
	public const string LebensbornPapers = "LebensbornPapers";
	public const string Mail = "Mail";
	public const string MailArrived = "MailArrived";
	public const string Mending = "Mending";
	public const string MendSchoolItem = "MendSchoolItem";
	public const string NeedJob = "NeedJob";
	public const string Outside = "Outside";
	public const string Photoalbum = "Photoalbum";
	/// <summary>
	/// QA_ entries are ordinary constants; the prefix and its underscore are part of each value.
	/// </summary>
	public const string QA_Diary = "QA_Diary";
	public const string QA_PhotoAlbum = "QA_PhotoAlbum";
	public const string QA_PreGoToForest = "QA_PreGoToForest";
	public const string QA_PreGoToShop = "QA_PreGoToShop";
	public const string QA_PreSchoolAndWork = "QA_PreSchoolAndWork";
	public const string QA_PreShopActivity = "QA_PreShopActivity";
	public const string QA_SchoolRoadAndYard = "QA_SchoolRoadAndYard";
	public const string QA_TutorialTest = "QA_TutorialTest";
	public const string QA_WriteLetter = "QA_WriteLetter";
	public const string RedCross = "RedCross";
	/// <summary>
	/// Remaster-prefixed keys are plain strings, and nothing in this class splits the prefix off.
	/// </summary>
	public const string RemasterAdoptionFileTranslations = "RemasterAdoptionFileTranslations";
	public const string RemasterFishing = "RemasterFishing";
	public const string RemasterInTheForest = "RemasterInTheForest";
	public const string RemasterPictureFrames = "RemasterPictureFrames";
	public const string RemasterSkippingStones = "RemasterSkippingStones";
	public const string RemasterSwing = "RemasterSwing";
	public const string RemasterWastePaperBasket = "RemasterWastePaperBasket";
	public const string ShakePiggybank = "ShakePiggybank";
	public const string Sink = "Sink";
	public const string Store = "Store";
	public const string TestEntry = "TestEntry";
	public const string TimeUnits = "TimeUnits";
	public const string TrainRide = "TrainRide";
	public const string WorkroomApply = "WorkroomApply";
	public const string WorkroomDocuments = "WorkroomDocuments";
	public const string WorkroomIntro = "WorkroomIntro";
	public const string WriteLetterSchool = "WriteLetterSchool";
}

/// <summary>
/// Two keys sharing the WaitFor prefix. The prefix is part of each value, so a caller comparing
/// against "Clean" alone would not match WaitForClean.
/// </summary>
public static class WaitForConditionKeys
{
	public const string WaitForClean = "WaitForClean";
	public const string WaitForFull = "WaitForFull";
}
