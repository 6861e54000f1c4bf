/// <summary>
/// Holds eighteen stat key strings built as &lt;ordinal word&gt;Chapter_&lt;1 to 3&gt;_GameStat,
/// three for each of six chapters, with every value equal to its identifier.
/// </summary>
public static class GameStatKeys
{
    /// <summary>
    /// The entries are sorted by the spelled-out ordinal word rather than by chapter number, so
    /// Fifth comes before First and Sixth before Third.
    /// </summary>
    public const string FifthChapter_1_GameStat = "FifthChapter_1_GameStat";
    public const string FifthChapter_2_GameStat = "FifthChapter_2_GameStat";
    public const string FifthChapter_3_GameStat = "FifthChapter_3_GameStat";
    public const string FirstChapter_1_GameStat = "FirstChapter_1_GameStat";
    public const string FirstChapter_2_GameStat = "FirstChapter_2_GameStat";
    public const string FirstChapter_3_GameStat = "FirstChapter_3_GameStat";
    public const string FourthChapter_1_GameStat = "FourthChapter_1_GameStat";
    public const string FourthChapter_2_GameStat = "FourthChapter_2_GameStat";
    public const string FourthChapter_3_GameStat = "FourthChapter_3_GameStat";
    public const string SecondChapter_1_GameStat = "SecondChapter_1_GameStat";
    public const string SecondChapter_2_GameStat = "SecondChapter_2_GameStat";
    public const string SecondChapter_3_GameStat = "SecondChapter_3_GameStat";
    public const string SixthChapter_1_GameStat = "SixthChapter_1_GameStat";
    public const string SixthChapter_2_GameStat = "SixthChapter_2_GameStat";
    public const string SixthChapter_3_GameStat = "SixthChapter_3_GameStat";
    public const string ThirdChapter_1_GameStat = "ThirdChapter_1_GameStat";
    public const string ThirdChapter_2_GameStat = "ThirdChapter_2_GameStat";
    public const string ThirdChapter_3_GameStat = "ThirdChapter_3_GameStat";
}
