/// <summary>
/// Gathers event key strings written as slash paths under a GlobalEvent/ root, followed by an
/// Activity, Live2D or Time segment and the event name last. Each identifier is its value with
/// every slash replaced by an underscore, so GlobalEvent_Time_Sunday_Evening holds
/// "GlobalEvent/Time/Sunday/Evening". The values are const, so they are fixed into each caller when
/// it is compiled, and the class has no state or methods.
/// </summary>
public static class GlobalEventMacroKeys
{
    /// <summary>
    /// Every Activity key has exactly three path segments, GlobalEvent/Activity/&lt;name&gt;, with
    /// no deeper nesting.
    /// </summary>
    public const string GlobalEvent_Activity_ApplyBandage = "GlobalEvent/Activity/ApplyBandage";
    public const string GlobalEvent_Activity_Bake = "GlobalEvent/Activity/Bake";
    public const string GlobalEvent_Activity_ChangeClothes = "GlobalEvent/Activity/ChangeClothes";
    public const string GlobalEvent_Activity_CleanTub = "GlobalEvent/Activity/CleanTub";
    public const string GlobalEvent_Activity_CombHair = "GlobalEvent/Activity/CombHair";
    public const string GlobalEvent_Activity_Craft = "GlobalEvent/Activity/Craft";
    public const string GlobalEvent_Activity_DinoHair = "GlobalEvent/Activity/DinoHair";
    public const string GlobalEvent_Activity_Draw = "GlobalEvent/Activity/Draw";
    public const string GlobalEvent_Activity_DressUp = "GlobalEvent/Activity/DressUp";
    public const string GlobalEvent_Activity_Eat = "GlobalEvent/Activity/Eat";
    public const string GlobalEvent_Activity_FindDrawing = "GlobalEvent/Activity/FindDrawing";
    public const string GlobalEvent_Activity_Fish = "GlobalEvent/Activity/Fish";
    public const string GlobalEvent_Activity_GetInBed = "GlobalEvent/Activity/GetInBed";
    public const string GlobalEvent_Activity_HideAndSeek = "GlobalEvent/Activity/HideAndSeek";
    public const string GlobalEvent_Activity_LateForWork = "GlobalEvent/Activity/LateForWork";
    public const string GlobalEvent_Activity_NightLight = "GlobalEvent/Activity/NightLight";
    public const string GlobalEvent_Activity_OvertimeWork = "GlobalEvent/Activity/OvertimeWork";
    public const string GlobalEvent_Activity_PickUp = "GlobalEvent/Activity/PickUp";
    public const string GlobalEvent_Activity_PlayWithBall = "GlobalEvent/Activity/PlayWithBall";
    public const string GlobalEvent_Activity_PlayWithWoodBoat = "GlobalEvent/Activity/PlayWithWoodBoat";
    public const string GlobalEvent_Activity_ReadMail = "GlobalEvent/Activity/ReadMail";
    public const string GlobalEvent_Activity_ReadStory = "GlobalEvent/Activity/ReadStory";
    public const string GlobalEvent_Activity_School = "GlobalEvent/Activity/School";
    public const string GlobalEvent_Activity_ShakePiggyBank = "GlobalEvent/Activity/ShakePiggyBank";
    public const string GlobalEvent_Activity_SnowCraft = "GlobalEvent/Activity/SnowCraft";
    public const string GlobalEvent_Activity_TapBoy = "GlobalEvent/Activity/TapBoy";
    public const string GlobalEvent_Activity_ViewDrawing = "GlobalEvent/Activity/ViewDrawing";
    public const string GlobalEvent_Activity_WashSink = "GlobalEvent/Activity/WashSink";
    public const string GlobalEvent_Activity_WashTub = "GlobalEvent/Activity/WashTub";
    public const string GlobalEvent_Activity_Work = "GlobalEvent/Activity/Work";
    public const string GlobalEvent_Activity_WriteLetter = "GlobalEvent/Activity/WriteLetter";
    public const string GlobalEvent_Activity_XmasDecoration = "GlobalEvent/Activity/XmasDecoration";
    /// <summary>
    /// The Live2D keys come in plain and Denied forms. "RuffleHair" is a text prefix of
    /// "RuffleHairDenied", but "Tickle" is not a prefix of "TicklingDenied", so a starts-with test
    /// groups the two pairs differently.
    /// </summary>
    public const string GlobalEvent_Live2D_RuffleHair = "GlobalEvent/Live2D/RuffleHair";
    public const string GlobalEvent_Live2D_RuffleHairDenied = "GlobalEvent/Live2D/RuffleHairDenied";
    public const string GlobalEvent_Live2D_Tickle = "GlobalEvent/Live2D/Tickle";
    public const string GlobalEvent_Live2D_TicklingDenied = "GlobalEvent/Live2D/TicklingDenied";
    public const string GlobalEvent_Time_Afternoon = "GlobalEvent/Time/Afternoon";
    /// <summary>
    /// "GlobalEvent/Time/DayChange" is a text prefix of the BeforeTween, DuringTween and AfterTween
    /// keys, so a starts-with test on it matches all four, while an equality test matches only this
    /// key.
    /// </summary>
    public const string GlobalEvent_Time_DayChange = "GlobalEvent/Time/DayChange";
    public const string GlobalEvent_Time_DayChangeAfterTween = "GlobalEvent/Time/DayChangeAfterTween";
    public const string GlobalEvent_Time_DayChangeBeforeTween = "GlobalEvent/Time/DayChangeBeforeTween";
    public const string GlobalEvent_Time_DayChangeDuringTween = "GlobalEvent/Time/DayChangeDuringTween";
    public const string GlobalEvent_Time_EndOfChapter = "GlobalEvent/Time/EndOfChapter";
    /// <summary>
    /// In the same way, "GlobalEvent/Time/Evening" is a prefix of
    /// "GlobalEvent/Time/EveningOvertime".
    /// </summary>
    public const string GlobalEvent_Time_Evening = "GlobalEvent/Time/Evening";
    public const string GlobalEvent_Time_EveningOvertime = "GlobalEvent/Time/EveningOvertime";
    public const string GlobalEvent_Time_Morning = "GlobalEvent/Time/Morning";
    public const string GlobalEvent_Time_Noon = "GlobalEvent/Time/Noon";
    public const string GlobalEvent_Time_StandardDay = "GlobalEvent/Time/StandardDay";
    public const string GlobalEvent_Time_StartOfChapter = "GlobalEvent/Time/StartOfChapter";
    /// <summary>
    /// "GlobalEvent/Time/Sunday" is both a key and the parent path of
    /// "GlobalEvent/Time/Sunday/Evening", which is the only four-segment key in this class.
    /// </summary>
    public const string GlobalEvent_Time_Sunday = "GlobalEvent/Time/Sunday";
    public const string GlobalEvent_Time_Sunday_Evening = "GlobalEvent/Time/Sunday/Evening";
}
