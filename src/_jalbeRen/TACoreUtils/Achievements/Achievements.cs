namespace _jalbeRen.TACoreUtils.Achievements
{
    /// <summary>
    /// The achievement stats. A TAACH_ name carries the id of its achievement; the names are the
    /// stat and achievement names on the platform.
    /// </summary>
    public enum Achievements
    {
        TAACH_8 = 8,
        TAACH_9 = 9,
        TAACH_10 = 10,
        TAACH_11 = 11,
        TAACH_12 = 12,
        TAACH_13 = 13,
        TAACH_15 = 15,
        TAACH_16 = 16,
        TAACH_17 = 17,
        TAACH_19 = 19,
        TAACH_25 = 25,
        TAACH_27 = 27,
        TAACH_28 = 28,
        TAACH_29 = 29,
        TAACH_30 = 30,
        TAACH_31 = 31,
        TAACH_33 = 33,
        Pescador,
        PerfectFish,
        CreateNewObject,
        FiveHairstyles,
        FedYourselfAchievement,
        BakedFoodAchievement,
        HuntFood,
        CollectFirst,
        AchievementSafetyFirst,
        AchievementGoneFishing,
        AchievementHelathyAngel,
        AchievementOldManOnTheSea,
        AchievementWorkingNiveToFive,
        AchievementBumperStickers,
        AchievementCrystalClearIdeas,
        AchievementGrowingPains,
        AchievementGettingACrush,
        AchievementToILoveYou
    }
}
