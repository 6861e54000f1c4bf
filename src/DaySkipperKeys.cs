/// <summary>
/// Holds the day skipper key strings, each equal to its identifier. SkipDemoVien_Part1 and
/// SkipDemoVien_Part2 are separate keys, and the underscore is part of each value.
/// </summary>
public static class DaySkipperKeys
{
    public const string FromChapter1to2 = "FromChapter1to2";
    
    public const string SkipDemoGamescom = "SkipDemoGamescom";
    
    public const string SkipDemoVien_Part1 = "SkipDemoVien_Part1";
    
    public const string SkipDemoVien_Part2 = "SkipDemoVien_Part2";
    
    public const string SkipInDec = "SkipInDec";
    
    public const string SkipToFeb = "SkipToFeb";
    
    public const string SkipToImpressNewTeacher = "SkipToImpressNewTeacher";
    
    public const string SkipToLivBetrayal = "SkipToLivBetrayal";
    
    public const string SkipToSpring = "SkipToSpring";
    
    public const string SkipToXmas = "SkipToXmas";
}
