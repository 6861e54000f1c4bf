/*
 * Central event keys shared between code that raises global events and code that listens for them.
 * Each is a slash path starting with GlobalEvent, then a group of Activity, Time or Live2D, then a
 * name; the groups are interleaved in declaration order rather than kept together. The fields are
 * static readonly rather than const, so they are read at run time and cannot serve as switch case
 * labels or attribute arguments.
 */
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.Commands;
using static PRIBEVAN.Dialogue;
using RTLTMPro;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public static class GlobalEventConstants
    {
        /// <summary>
        /// Activity keys append the activity name to GlobalEvent/Activity/; a new activity needs a
        /// new unique string, since a listener could not tell apart two fields with equal values.
        /// </summary>
        public static readonly string ACTIVITY_BAKE = "GlobalEvent/Activity/Bake";
        public static readonly string ACTIVITY_EAT = "GlobalEvent/Activity/Eat";
        /// <summary>
        /// Time keys for parts of the day, from morning through evening overtime.
        /// </summary>
        public static readonly string TIME_MORNING = "GlobalEvent/Time/Morning";
        public static readonly string TIME_NOON = "GlobalEvent/Time/Noon";
        public static readonly string TIME_AFTERNOON = "GlobalEvent/Time/Afternoon";
        public static readonly string TIME_EVENING = "GlobalEvent/Time/Evening";
        public static readonly string TIME_EVENINGOVERTIME = "GlobalEvent/Time/EveningOvertime";
        /// <summary>
        /// This string is a textual prefix of the three day-change tween keys further down, which
        /// matters only to a consumer that matches by prefix.
        /// </summary>
        public static readonly string TIME_DAYCHANGE = "GlobalEvent/Time/DayChange";
        /// <summary>
        /// Live2D keys name touch interactions; their denied counterparts are separate keys at the
        /// end of the list.
        /// </summary>
        public static readonly string LIVE2D_TICKLE = "GlobalEvent/Live2D/Tickle";
        public static readonly string LIVE2D_RUFFLEHAIR = "GlobalEvent/Live2D/RuffleHair";
        public static readonly string ACTIVITY_WORK = "GlobalEvent/Activity/Work";
        public static readonly string ACTIVITY_OVERTIMEWORK = "GlobalEvent/Activity/OvertimeWork";
        public static readonly string ACTIVITY_CRAFT = "GlobalEvent/Activity/Craft";
        public static readonly string ACTIVITY_CLEANTUB = "GlobalEvent/Activity/CleanTub";
        public static readonly string ACTIVITY_COMBHAIR = "GlobalEvent/Activity/CombHair";
        public static readonly string ACTIVITY_DINOHAIR = "GlobalEvent/Activity/DinoHair";
        public static readonly string ACTIVITY_DRESSUP = "GlobalEvent/Activity/DressUp";
        public static readonly string ACTIVITY_SHAKEPIGGYBANK = "GlobalEvent/Activity/ShakePiggyBank";
        public static readonly string ACTIVITY_XMASDECORATION = "GlobalEvent/Activity/XmasDecoration";
        public static readonly string ACTIVITY_CHANGECLOTHES = "GlobalEvent/Activity/ChangeClothes";
        public static readonly string ACTIVITY_NIGHTLIGHT = "GlobalEvent/Activity/NightLight";
        public static readonly string ACTIVITY_PLAYWITHBALL = "GlobalEvent/Activity/PlayWithBall";
        public static readonly string ACTIVITY_VIEWDRAWING = "GlobalEvent/Activity/ViewDrawing";
        public static readonly string ACTIVITY_WASHSINK = "GlobalEvent/Activity/WashSink";
        public static readonly string ACTIVITY_WASHTUB = "GlobalEvent/Activity/WashTub";
        public static readonly string ACTIVITY_SCHOOL = "GlobalEvent/Activity/School";
        public static readonly string ACTIVITY_APPLYBANDAGE = "GlobalEvent/Activity/ApplyBandage";
        public static readonly string ACTIVITY_READMAIL = "GlobalEvent/Activity/ReadMail";
        public static readonly string ACTIVITY_READSTORY = "GlobalEvent/Activity/ReadStory";
        public static readonly string ACTIVITY_HIDEANDSEEK = "GlobalEvent/Activity/HideAndSeek";
        public static readonly string ACTIVITY_DRAW = "GlobalEvent/Activity/Draw";
        public static readonly string ACTIVITY_FINDDRAWING = "GlobalEvent/Activity/FindDrawing";
        public static readonly string ACTIVITY_WRITELETTER = "GlobalEvent/Activity/WriteLetter";
        public static readonly string ACTIVITY_GETINBED = "GlobalEvent/Activity/GetInBed";
        public static readonly string ACTIVITY_TAPBOY = "GlobalEvent/Activity/TapBoy";
        /// <summary>
        /// One of three day-change keys tied to a tween, alongside the before and after variants
        /// below.
        /// </summary>
        public static readonly string TIME_DAYCHANGEDURINGTWEEN = "GlobalEvent/Time/DayChangeDuringTween";
        public static readonly string ACTIVITY_SNOWCRAFT = "GlobalEvent/Activity/SnowCraft";
        public static readonly string ACTIVITY_PICKUP = "GlobalEvent/Activity/PickUp";
        public static readonly string TIME_STANDARDDAY = "GlobalEvent/Time/StandardDay";
        /// <summary>
        /// Prefix of the four-segment Sunday evening key near the end.
        /// </summary>
        public static readonly string TIME_SUNDAY = "GlobalEvent/Time/Sunday";
        public static readonly string ACTIVITY_FISH = "GlobalEvent/Activity/Fish";
        public static readonly string ACTIVITY_PLAYWITHWOODBOAT = "GlobalEvent/Activity/PlayWithWoodBoat";
        public static readonly string ACTIVITY_LATEFORWORK = "GlobalEvent/Activity/LateForWork";
        public static readonly string TIME_DAYCHANGEBEFORETWEEN = "GlobalEvent/Time/DayChangeBeforeTween";
        public static readonly string TIME_DAYCHANGEAFTERTWEEN = "GlobalEvent/Time/DayChangeAfterTween";
        /// <summary>
        /// Chapter boundary keys, one for the end and one for the start.
        /// </summary>
        public static readonly string TIME_ENDOFCHAPTER = "GlobalEvent/Time/EndOfChapter";
        public static readonly string TIME_STARTOFCHAPTER = "GlobalEvent/Time/StartOfChapter";
        /// <summary>
        /// The only key with four segments; code that splits a key on slashes would read Sunday as
        /// part of the group.
        /// </summary>
        public static readonly string TIME_SUNDAY_EVENING = "GlobalEvent/Time/Sunday/Evening";
        public static readonly string LIVE2D_RUFFLEHAIRDENIED = "GlobalEvent/Live2D/RuffleHairDenied";
        public static readonly string LIVE2D_TICKLINGDENIED = "GlobalEvent/Live2D/TicklingDenied";
    }
}
