/*
 * Enumerates six hairstyles; Standard is value zero and the enum default.
 */
namespace Lantaro.MyChild
{
    public enum CharacterHairstyle
    {
        Standard,
        Variety1,
        Variety2,
        Variety3,
        Variety4,
        Variety5
    }
}
