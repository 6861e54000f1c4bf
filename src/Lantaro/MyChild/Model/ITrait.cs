using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// A trait the child can have: persistent ones never run out, active ones are applied now.
	/// </summary>
	public interface ITrait : INamed
	{
		bool IsPersistent { get; }
		bool IsActive { get; }
	}
}
