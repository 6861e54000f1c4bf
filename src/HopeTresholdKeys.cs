/// <summary>
/// Holds three string keys, HopeFirstWarning, HopeSecondWarning and HopeLoseGame, each valued as
/// its own name.
/// </summary>
public static class HopeTresholdKeys
{
    public const string HopeFirstWarning = "HopeFirstWarning";
    public const string HopeLoseGame = "HopeLoseGame";
    public const string HopeSecondWarning = "HopeSecondWarning";
}
