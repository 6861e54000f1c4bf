/// <summary>
/// Holds string keys for contextual dialogue, along with keys for the child's name, gender and
/// pronouns. Every value is spelled exactly as its identifier, and the list is ordered roughly
/// alphabetically. The members are const, so their text is copied into calling code when it
/// compiles, and changing a value requires rebuilding every project that uses it.
/// </summary>
public static class ContextualDialogueKeys
{
	public const string Activity = "Activity";

	public const string AfterEating = "AfterEating";

	public const string AfterEatingPorridge = "AfterEatingPorridge";

	public const string AfterHomework = "AfterHomework";

	public const string AfterPlay = "AfterPlay";

    public const string AppreciatePlayer = "AppreciatePlayer";

	public const string AreThingsGoodAtSchool = "AreThingsGoodAtSchool";

	public const string AreYouExcited = "AreYouExcited";

	public const string AskForStory = "AskForStory";

	public const string BedTime = "BedTime";

	public const string ChildBackFromLiv = "ChildBackFromLiv";

	public const string ChildBackFromSchool = "ChildBackFromSchool";

	public const string ChildBackPlayingAlone = "ChildBackPlayingAlone";

	public const string ChildBackPlayingFriends = "ChildBackPlayingFriends";

	/// <summary>
	/// ChildName and ChildsName are two different strings, so a lookup by one will not find
	/// anything stored under the other.
	/// </summary>
	public const string ChildName = "ChildName";

	public const string ChildsGender = "ChildsGender";

	/// <summary>
	/// Each Capitalised key is a separate string from its plain counterpart, such as ChildsGender,
	/// so a lookup by one does not return what is stored under the other.
	/// </summary>
	public const string ChildsGenderCapitalised = "ChildsGenderCapitalised";

	public const string ChildsGenderedInsult = "ChildsGenderedInsult";

	public const string ChildsGenderPlural = "ChildsGenderPlural";

	public const string ChildsName = "ChildsName";

	public const string ChildsObjectivePronoun = "ChildsObjectivePronoun";

	public const string ChildsObjectivePronounCapitalised = "ChildsObjectivePronounCapitalised";

	public const string ChildsOwn = "ChildsOwn";

	public const string ChildsOwnThirdPerson = "ChildsOwnThirdPerson";

	public const string ChildsOwnThirdPersonCapitalised = "ChildsOwnThirdPersonCapitalised";

	public const string ChildsSubjectiveDirectPronoun = "ChildsSubjectiveDirectPronoun";

	public const string ChildsSubjectiveDirectPronounCapitalised = "ChildsSubjectiveDirectPronounCapitalised";

	public const string Detention = "Detention";

	public const string End = "End";

	public const string Fishing = "Fishing";

	public const string ForagingPineNeedles = "ForagingPineNeedles";

	public const string Fun = "Fun";

	public const string GenderLowercase = "GenderLowercase";

	public const string GoingToPlayAlone = "GoingToPlayAlone";

	public const string GoingToPlayWithFriends = "GoingToPlayWithFriends";

	public const string GoingToPlayWithLiv = "GoingToPlayWithLiv";

    public const string Good = "Good";

	public const string GoodNight = "GoodNight";

	public const string GoToSchoolDo = "GoToSchoolDo";

	public const string GoToSchoolDont = "GoToSchoolDont";

	/// <summary>
	/// GoToSchoolDontResponse sorts before GoToSchoolDoResponse because, ignoring case, the n in
	/// Dont comes before the R in DoResponse.
	/// </summary>
	public const string GoToSchoolDontResponse = "GoToSchoolDontResponse";

	public const string GoToSchoolDoResponse = "GoToSchoolDoResponse";

	public const string GPInsult = "GPInsult";

	public const string Hate = "Hate";

	/// <summary>
	/// The three Hate answer keys differ only in their colour word: Green, Red or Yellow.
	/// </summary>
	public const string HateGreenAnswer = "HateGreenAnswer";

    public const string HateRedAnswer = "HateRedAnswer";

	public const string HateYellowAnswer = "HateYellowAnswer";

	public const string HideAndSeekContext = "HideAndSeekContext";

	public const string HowIsItGoing = "HowIsItGoing";

	public const string Insult = "Insult";

	public const string InsultWord = "InsultWord";

	public const string Kode0386BITB = "Kode0386BITB";

	public const string LeavingForSchool = "LeavingForSchool";

    /// <summary>
    /// LetsPlay and LetsPlayResponse share a prefix, as do GoToSchoolDo and GoToSchoolDoResponse,
    /// but this class does not link them; each is an independent string.
    /// </summary>
    public const string LetsPlay = "LetsPlay";
    
    public const string LetsPlayResponse = "LetsPlayResponse";

	public const string LivBetrayal = "LivBetrayal";

	public const string MadeFishingRod = "MadeFishingRod";

	public const string MadeWoodBoat = "MadeWoodBoat";

	public const string Mail = "Mail";

	public const string MorningGreeting = "MorningGreeting";

	public const string Nagging = "Nagging";

	public const string Nice = "Nice";

	public const string NoBall = "NoBall";

	public const string NoBath = "NoBath";

	public const string NoEat = "NoEat";

	public const string NoTickle = "NoTickle";

	public const string PickingFlowers = "PickingFlowers";

	public const string PickingThings = "PickingThings";

    public const string PlayerBackHome = "PlayerBackHome";

	public const string PlayerBackHomeLate = "PlayerBackHomeLate";

	public const string PlayingInSnowDialogue = "PlayingInSnowDialogue";

    public const string PlayWithLiv = "PlayWithLiv";

	public const string RantBackpack = "RantBackpack";

	public const string ReactionNegative = "ReactionNegative";

	public const string ReactionPositive = "ReactionPositive";

	/// <summary>
	/// ReactionSuprise and ReactionSurprise differ by one letter and are distinct strings, so each
	/// one matches only its own exact spelling.
	/// </summary>
	public const string ReactionSuprise = "ReactionSuprise";

	public const string ReactionSurprise = "ReactionSurprise";

	public const string Really = "Really";

	public const string Response = "Response";

	public const string Ruined = "Ruined";

	public const string ShareNeeds = "ShareNeeds";

	public const string SickResponse = "SickResponse";

	public const string SkippingStoneHighScore = "SkippingStoneHighScore";

	public const string SkippingStonePlop = "SkippingStonePlop";

	public const string SkippingStoneRegular = "SkippingStoneRegular";

	public const string SwingingOnSwing = "SwingingOnSwing";

	public const string TestExample = "TestExample";

	public const string ThrowingLeaves = "ThrowingLeaves";

	public const string WoodenBoatForest = "WoodenBoatForest";

    public const string Yes = "Yes";
}
