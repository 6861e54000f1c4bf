/*
 * Contract for objects that can be locked, unlocked and checked for lock state.
 */
namespace Lantaro.MyChild
{
    public interface ILockable
    {
        void Unlock();
        bool IsUnlocked();
        void Lock();
    }
}
