/*
 * Four seasons starting at Summer, which is zero and the default.
 */
namespace Lantaro.MyChild
{
    [TypeAlias]
    public enum Season
    {
        Summer,
        Autumn,
        Winter,
        Spring
    }
}
