namespace Lantaro.MyChild.Model
{
    // Represents the current away state of the character.
    [TypeAlias]
    public enum AwayState
    {
        /// <summary>
        /// Available is zero, so a default away state means the character is present.
        /// </summary>
        Available,
        School,
        PlayingWithFriends,
        Ill,
        HideAndSeek,
        InBed,
        OnBedStudy,
        OnBedDrawing,
        UnderBed,
        InCloset,
        TiedToTree,
        SittingTrain,
        StandingTrain,
        Trauma,
        OnSwing
    }
}
