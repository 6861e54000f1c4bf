namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// Whether the child can be interacted with.
	/// </summary>
	[TypeAlias]
	public enum InteractionState
	{
		Normal,
		Sleeping
	}
}
