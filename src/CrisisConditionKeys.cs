/// <summary>
/// Holds one key whose value equals its name. New conditions follow the same pattern.
/// </summary>
public static class CrisisConditionKeys
{
	public const string CrisisStarving = "CrisisStarving";
}
