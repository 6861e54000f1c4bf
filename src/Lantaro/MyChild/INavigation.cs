using Model;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild
{
	/// <summary>
	/// A place the player can go to, a single room or a group of them, which can be locked.
	/// </summary>
	[DataModel]
	public interface INavigation : IStorage, INamed, IProcess, ILockable
	{
	}
}
