namespace Lantaro.MyChild
{
	/// <summary>
	/// A variant dialogue whose lines are picked by the game's state.
	/// </summary>
	public interface IContextualDialogue : IVariantDialogue
	{
	}
}
