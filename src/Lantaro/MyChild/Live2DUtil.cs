namespace Lantaro.MyChild
{
	/// <summary>
	/// Helpers between the game's Live2D enums and the model's files.
	/// </summary>
	public static class Live2DUtil
	{
		/// <summary>
		/// The expression file of a mood, e.g. "F02.exp.json" for Happy.
		/// </summary>
		public static string ExpressionEnumToExpressionFile(Mood mood)
		{
			return Live2DDictionaryMapping.Live2DMoodToFileDictionary[mood];
		}
	}
}
