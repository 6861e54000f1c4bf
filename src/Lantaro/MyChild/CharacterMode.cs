/*
 * Enumerates seven modes; Happy, not Neutral, is zero and the default.
 */
namespace Lantaro.MyChild
{
    public enum CharacterMode
    {
        Happy,
        Sad,
        Shame,
        Anxious,
        Angry,
        Trauma,
        Neutral
    }
}
