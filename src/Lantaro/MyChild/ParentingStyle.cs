/*
 * Enumerates three parenting styles; Hopeful is zero and the default.
 */
namespace Lantaro.MyChild
{
    [TypeAlias]
    public enum ParentingStyle
    {
        Hopeful,
        Authoritative,
        Open
    }
}
