using PRIBEVAN;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// A trait the child can have: it lasts Duration days (persistent ones never run out), is
	/// active while applied, and may influence each character mode.
	/// </summary>
	public interface ITrait : INamed, IProgress
	{
		float Duration { get; }
		bool IsPersistent { get; }
		bool IsActive { get; }
		bool FindInfluence(CharacterMode mode, out TraitInfluencer influence);
	}
}
