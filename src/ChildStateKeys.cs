/// <summary>
/// Holds string keys naming child states, each spelled like its identifier. The members are const,
/// so their text is compiled into every caller and changing a value means rebuilding the code that
/// uses it.
/// </summary>
public static class ChildStateKeys
{
    /// <summary>
    /// Any is an ordinary string like the others; nothing in this class gives it a special matching
    /// meaning.
    /// </summary>
    public const string Any = "Any";

    public const string BathroomTubAvailable = "BathroomTubAvailable";

    public const string BedroomAvailable = "BedroomAvailable";

    public const string BedroomClosetAvailable = "BedroomClosetAvailable";

    public const string ForestAvailable = "ForestAvailable";

    public const string Ill = "Ill";
    
    public const string InBed = "InBed";

    public const string InCloset = "InCloset";

    public const string OnBedDrawing = "OnBedDrawing";

    public const string OnBedStudy = "OnBedStudy";

    public const string SittingTrain = "SittingTrain";

    public const string StandingTrain = "StandingTrain";

    public const string TiedToTree = "TiedToTree";

    public const string TraumaBathroomTub = "TraumaBathroomTub";

    public const string UnderBed = "UnderBed";
}
