namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// Traits are also called buffs; this names their log category.
	/// </summary>
	public static class Buff
	{
	}
}
