/*
 * Enumerates the character's moods. Blank is zero and the default. Member order sets each numeric
 * value, so inserting a member shifts every value after it.
 */
namespace Lantaro.MyChild
{
    [TypeAlias]
    public enum Mood
    {
        Blank,
        Sad,
        Happy,
        Unhappy,
        Angry,
        Drowsy,
        Excited,
        Sleeping,
        Pouty,
        Grumpy,
        Filthy,
        MouthOpen,
        ExtremeSad,
        ExtremeAngry,
        ExtremeHappy,
        ExtremeAnxious,
        ExtremeTired,
        ExtremeShame,
        MidSad,
        MidAngry,
        MidHappy,
        MidAnxious,
        MidTired,
        MidShame,
        LowSad,
        LowAngry,
        LowHappy,
        LowAnxious,
        LowTired,
        LowShame,
        /// <summary>
        /// The three traumatized grades follow the Extreme, Mid and Low groups rather than joining
        /// them.
        /// </summary>
        ExtremeTraumatized,
        MidTraumatized,
        LowTraumatized,
        Anxious,
        TiredButHappy,
        TiredButAngry,
        PostAbuse
    }
}
