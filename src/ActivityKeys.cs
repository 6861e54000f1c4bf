/// <summary>
/// Collects activity identifiers as string constants, and each constant's value is exactly its own
/// name, such as Eat = "Eat". Other code compares these strings with keys returned by the activity
/// service: Restrictions.Activity tests the next mandatory activity against WriteLetter, passes the
/// literal "GetInBed" where the GetInBed key is meant, and accepts any key that starts with
/// "School". Because these are const fields, their values are copied into the code that uses them,
/// and a changed value only reaches callers when they are rebuilt. If a constant's value is
/// changed, every literal copy of the same text elsewhere must change with it.
/// </summary>
public static class ActivityKeys
{
    public const string AnimalEncounter = "AnimalEncounter";
    public const string ApplyBandage = "ApplyBandage";
    public const string Bake = "Bake";
    public const string BuyFromShop = "BuyFromShop";
    public const string ChangeClothes = "ChangeClothes";
    public const string CleanTub = "CleanTub";
    public const string CombHair = "CombHair";
    public const string Craft = "Craft";
    public const string DinoHair = "DinoHair";
    public const string Draw = "Draw";
    public const string DressUp = "DressUp";
    public const string DummyMailActivity = "DummyMailActivity";
    public const string DummyNavigationActivity = "DummyNavigationActivity";
    public const string DummyPromptActivity = "DummyPromptActivity";
    public const string DummyRandomNavActivity = "DummyRandomNavActivity";
    public const string DummyStartableActivity = "DummyStartableActivity";
    public const string DummyStartableJumpNavActivity = "DummyStartableJumpNavActivity";
    public const string Eat = "Eat";
    public const string FindDrawing = "FindDrawing";
    public const string Fish = "Fish";
    public const string FreeActivity = "FreeActivity";
    public const string GetInBed = "GetInBed";
    public const string GoToBathroom = "GoToBathroom";
    public const string GoToBed = "GoToBed";
    public const string GoToBedroom = "GoToBedroom";
    public const string GoToCloset = "GoToCloset";
    public const string GoToCounter = "GoToCounter";
    public const string GoToForest = "GoToForest";
    public const string GoToForest2 = "GoToForest2";
    public const string GoToGrandparentsInside = "GoToGrandparentsInside";
    public const string GoToGrandparentsOutside = "GoToGrandparentsOutside";
    public const string GoToKitchen = "GoToKitchen";
    public const string GoToLake = "GoToLake";
    public const string GoToLivingroom = "GoToLivingroom";
    public const string GoToOutside = "GoToOutside";
    public const string GoToOutside2 = "GoToOutside2";
    public const string GoToSchoolRoad = "GoToSchoolRoad";
    public const string GoToSchoolYard = "GoToSchoolYard";
    public const string GoToShop = "GoToShop";
    public const string GoToSink = "GoToSink";
    public const string GoToTable = "GoToTable";
    public const string GoToTrain = "GoToTrain";
    public const string GoToTub = "GoToTub";
    public const string GoToWorkroom = "GoToWorkroom";
    public const string HideAndSeek = "HideAndSeek";
    public const string LateForWork = "LateForWork";
    public const string NightLight = "NightLight";
    public const string OpenDiary = "OpenDiary";
    public const string OpenPhotoAlbum = "OpenPhotoAlbum";
    public const string OvertimeWork = "OvertimeWork";
    public const string PickUp = "PickUp";
    public const string PlayWithBall = "PlayWithBall";
    public const string PlayWithWoodBoat = "PlayWithWoodBoat";
    public const string ReadMail = "ReadMail";
    public const string ReadStory = "ReadStory";
    public const string School = "School";
    public const string ShakePiggyBank = "ShakePiggyBank";
    public const string SnowCraft = "SnowCraft";
    public const string StoneSkipping = "StoneSkipping";
    public const string Swing = "Swing";
    public const string TapBoy = "TapBoy";
    public const string ThrowLeaves = "ThrowLeaves";
    public const string ViewDrawing = "ViewDrawing";
    public const string WashSink = "WashSink";
    public const string WashTub = "WashTub";
    public const string Work = "Work";
    public const string WriteLetter = "WriteLetter";
    public const string XmasDecoration = "XmasDecoration";
}
