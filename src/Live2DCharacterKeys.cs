/// <summary>
/// Holds the two character name keys Karin and Klaus, each equal to its identifier.
/// </summary>
public static class Live2DCharacterKeys
{
	public const string Karin = "Karin";

	public const string Klaus = "Klaus";
}
