/*
 * Three weather kinds; Snow is value zero and so the default.
 */
namespace Lantaro.MyChild
{
    [TypeAlias]
    public enum Weather
    {
        Snow,
        Sun,
        Rain
    }
}
