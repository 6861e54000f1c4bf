/// <summary>
/// Lists four lighting periods with implicit values Morning 0, Noon 1, Evening 2 and Night 3.
/// </summary>
public enum DaytimeLighting
{
	Morning,

    Noon,

    Evening,

    Night,
}
