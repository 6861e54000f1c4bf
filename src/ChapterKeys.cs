/// <summary>
/// Holds the chapter key strings, each equal to its identifier. They are ordered alphabetically,
/// not by chapter, so FifthChapter comes first.
/// </summary>
public static class ChapterKeys
{
    // The different chapters in the game.
    
    public const string FifthChapter = "FifthChapter";
    
    public const string FirstChapter = "FirstChapter";
    
    public const string FourthChapter = "FourthChapter";
    
    public const string SecondChapter = "SecondChapter";
    
    public const string SixthChapter = "SixthChapter";
    
    public const string ThirdChapter = "ThirdChapter";
}
