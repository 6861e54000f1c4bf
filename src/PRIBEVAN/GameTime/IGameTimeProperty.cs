/*
 * Defines a read-only view of game time: the day, a minor period, a place, a period of the day and
 * three formatted strings. It also holds a set of plain string keys and a bit-valued enum of day
 * periods. Implementers supply every getter, so the interface fixes no format for the strings it
 * returns.
 */
namespace PRIBEVAN.GameTime
{
    public interface IGameTimeProperty
    {
        int Day { get; }

        int MinorPeriod { get; }

        string Place { get; }

        TimeOfDayPeriod PeriodOfDay { get; }

        string ApproxGameTimeString { get; }

        string GameTimeString { get; }

        string TimeAndPlaceString { get; }
    }



    public static class GameTimeProperties
    {
        public const string Undefined = "Undefined";
        /// <summary>
        /// DefaultDayPrefix and Day hold the same string, so a comparison against "Day" cannot tell
        /// which constant was meant.
        /// </summary>
        public const string DefaultDayPrefix = "Day";
        public const string GenericDay = "GenericDay";
        public const string MinorPeriod = "MinorPeriod";
        public const string DayTimeAndPlace = "DayTimeAndPlace";
        public const string TimeAndPlace = "TimeAndPlace";
        public const string Place = "Place";
        public const string Day = "Day";
        public const string NamedDay = "NamedDay";
        public const string PeriodOfDay = "PeriodOfDay";
        public const string TimeOfDay = "TimeOfDay";
    }





    /// <summary>
    /// Represents the period of the day. The values are powers of two so that several periods
    /// can be combined and tested with a bitwise "&".
    /// </summary>
    [TypeAlias]
    public enum TimeOfDayPeriod
    {
        /// <summary>
        /// Undefined is zero, so masking with it always yields 0; test it with equality. For
        /// example, Morning | Evening is 9, and 9 &amp; Noon is 0.
        /// </summary>
        Undefined = 0,
        Morning = 1 << 0, // 1
        Noon = 1 << 1, // 2
        Afternoon = 1 << 2, // 4
        Evening = 1 << 3, // 8
        EveningOvertime = 1 << 4, // 16
        Night = 1 << 5 // 32
    }
}
