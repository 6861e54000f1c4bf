/// <summary>
/// Holds season key strings, each equal to its identifier, with a two-digit suffix, so summer has
/// two entries, Summer_01 and Summer_02.
/// </summary>
public static class GameSeasonKeys
{
    public const string Autumn_01 = "Autumn_01";
    public const string Spring_01 = "Spring_01";
    public const string Summer_01 = "Summer_01";
    public const string Summer_02 = "Summer_02";
    public const string Winter_01 = "Winter_01";
}
