using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// A named store of game items.
	/// </summary>
	public interface IGameInventory : INamed
	{
	}
}
