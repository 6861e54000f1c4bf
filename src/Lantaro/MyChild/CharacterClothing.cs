/*
 * Enumerates four clothing choices; Standard is value zero and the default.
 */
namespace Lantaro.MyChild
{
    [TypeAlias]
    public enum CharacterClothing
    {
        Standard,
        Red,
        Blue,
        Green,
    }
}
