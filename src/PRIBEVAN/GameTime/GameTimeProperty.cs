using System;
using System.Text;
using PRIBEVAN.GameTime;
using Random = UnityEngine.Random;

namespace PRIBEVAN.GameTime
{
    /// <summary>
    /// A stored snapshot of day, place, period of day and minor period, with the same string forms
    /// as the live service.
    /// </summary>
    public class GameTimeProperty : IEquatable<GameTimeProperty>
    {
        #region Properties

        public int MinorPeriod { get; private set; }
        public int Day { get; private set; }
        public string Place { get; private set; }
        public TimeOfDayPeriod PeriodOfDay { get; private set; }

        #endregion Properties

        #region Constructors

        public GameTimeProperty()
        {
        }

        public GameTimeProperty(int day, string place, TimeOfDayPeriod period,
            int minorPeriod)
        {
            Day = day;
            Place = place;
            PeriodOfDay = period;
            MinorPeriod = minorPeriod;
        }
        #endregion Constructors

        #region TimeOfDayPeriod

        #region AsStatic
        /// <summary>
        /// Return a <see cref="TimeOfDayPeriod"/> based on a string, returns undefined if the value is not valid.
        /// </summary>
        public static TimeOfDayPeriod GetPeriod(string periodName)
        {
            try
            {
                // Parsing ignores case, so "evening" and "Evening" both match.
                return (TimeOfDayPeriod)Enum.Parse(typeof(TimeOfDayPeriod), periodName, true);
            }
            catch (Exception exception)
            {
                Log.Error("Time", "Period string is not a valid time period: '" + periodName +
                    "'. Possible values are: " + string.Join(", ", Enum.GetNames(typeof(GameTime.TimeOfDayPeriod))) +
                        " exception was: " + exception.Message + "\n\n" + exception.StackTrace, null);
                // Any unknown name maps to Undefined instead of throwing.
                return TimeOfDayPeriod.Undefined;
            }
        }
        #endregion AsStatic

        #endregion TimeOfDayPeriod

        #region GetApproxGameTimeString
        /// <summary>
        /// Returns a string based on the day, place and the period of day.
        /// </summary>
        /// <returns>String Example: "Day102.Evening.EHQMeeting"</returns>
        public static string GetApproxGameTimeString(IGameTimeProperty gameTime)
        {
            return GetApproxGameTimeString(gameTime.Day, gameTime.Place, gameTime.PeriodOfDay);
        }

        /// <summary>
        /// Returns a string based on the day, place and the period of day.
        /// </summary>
        /// <returns>String Example: "Day102.Evening.EHQMeeting"</returns>
        public static string GetApproxGameTimeString(int day, string place,
            TimeOfDayPeriod period)
        {
            var builder = new StringBuilder();
            builder.Append("Day");
            builder.Append(day);
            builder.Append(GameTimeService.Deliminator);
            builder.Append(period);
            builder.Append(GameTimeService.Deliminator);
            // An empty or null place is written as "Undefined", so the string always has three
            // parts.
            builder.Append(string.IsNullOrEmpty(place) ? "Undefined" : place);
            return builder.ToString();
        }

        public string ApproxGameTimeString
        {
            get
            {
                return GetApproxGameTimeString(Day, Place, PeriodOfDay);
            }
        }
        #endregion GetApproxGameTimeString

        #region GameTimeString

        /// <summary>
        /// Returns a string based on the day, place, major and minor times.
        /// </summary>
        /// <returns>String Example: "Day32.FFandSOHQMeeting(Evening.0)"</returns>
        public static string GetGameTimeString(IGameTimeProperty gameTime)
        {
            return GetGameTimeString(gameTime.Day, gameTime.Place, gameTime.PeriodOfDay, gameTime.MinorPeriod);
        }

        /// <summary>
        /// Returns a string based on the day, place, major and minor times.
        /// </summary>
        /// <returns>String Example: "Day32.FFandSOHQMeeting(Evening.0)"</returns>
        public static string GetGameTimeString(int day, string place, TimeOfDayPeriod period, int minorPeriod)
        {
            var builder = new StringBuilder();
            builder.Append("Day");
            builder.Append(day);
            builder.Append(GameTimeService.Deliminator);
            builder.Append(string.IsNullOrEmpty(place) ? "Undefined" : place);
            builder.Append("(");
            builder.Append(period);
            builder.Append(GameTimeService.Deliminator);
            builder.Append(minorPeriod);
            builder.Append(")");
            return builder.ToString();
        }
        /// <summary>
        /// Returns a string based on the day, place, major and minor times.
        /// </summary>
        /// <returns>String Example: "Day32.FFandSOHQMeeting(Evening.0)"</returns>
        public string GameTimeString
        {
            get
            {
                return GetGameTimeString(Day, Place, PeriodOfDay, MinorPeriod);
            }
        }

        public static string GetTimeAndPlaceString(IGameTimeProperty gameTime)
        {
            return GetTimeAndPlaceString(gameTime.Day, gameTime.Place);
        }

        /// <summary>
        /// E.g. day 32 and a null place give "Day32.Undefined".
        /// </summary>
        public static string GetTimeAndPlaceString(int day, string place)
        {
            var builder = new StringBuilder();
            builder.Append("Day");
            builder.Append(day);
            builder.Append(GameTimeService.Deliminator);
            builder.Append(string.IsNullOrEmpty(place) ? "Undefined" : place);
            return builder.ToString();
        }
        public string TimeAndPlaceString
        {
            get
            {
                return GetTimeAndPlaceString(Day, Place);
            }
        }

        #endregion GameTimeString

        #region Equality

        #region IEqualityComparer
        public bool Equals(object x, object y)
        {
            var gameTimeObj = x as GameTimeService;
            var otherGameTimeObj = y as GameTimeService;

            return gameTimeObj != null && otherGameTimeObj != null && Equals(gameTimeObj, otherGameTimeObj);
        }

        public bool Equals(IGameTimeProperty time, IGameTimeProperty other)
        {
            // The period of day is not compared here, only day, place and minor period.
            return time.Day == other.Day && time.Place == other.Place &&
                time.MinorPeriod == other.MinorPeriod;
        }

        #endregion IEqualityComparer
        #region IEquatable<GameTimeService>

        public bool Equals(GameTimeProperty other)
        {
            return other != null && Day == other.Day && Place == other.Place &&
                MinorPeriod == other.MinorPeriod;
        }

        public bool Equals(IGameTimeProperty other)
        {
            return other != null && Day == other.Day && Place == other.Place &&
                MinorPeriod == other.MinorPeriod;
        }
        #endregion IEquatable<GameTimeService>
        #region IEquatable<IGameTimeProperty>

        /// <summary>
        /// Returns whether or no the current time is considered equal to your arguments
        /// </summary>
        public bool Equals(int day, string area)
        {
            return Day == day && Place == area;
        }

        /// <summary>
        /// Returns whether or no the current time is considered equal to your arguments
        /// </summary>
        public bool Equals(TimeOfDayPeriod majorPeriod)
        {
            return PeriodOfDay == majorPeriod;
        }

        /// <summary>
        /// Returns whether or no the current time is considered equal to your arguments
        /// </summary>
        public bool Equals(int minorPeriod)
        {
            return MinorPeriod == minorPeriod;
        }
        #endregion IEquatable<IGameTimeProperty>

        #region StaticUtilityFunctions

        /// <summary>
        /// Returns whether or no the current time is considered equal to your arguments
        /// </summary>
        public static bool Equals(IGameTimeProperty gameTime, int day, string area)
        {
            return gameTime.Day == day && gameTime.Place == area;
        }

        /// <summary>
        /// Returns whether or no the current time is considered equal to your arguments
        /// </summary>
        public static bool Equals(IGameTimeProperty gameTime, TimeOfDayPeriod majorPeriod)
        {
            return gameTime.PeriodOfDay == majorPeriod;
        }

        /// <summary>
        /// Returns whether or no the current time is considered equal to your arguments
        /// </summary>
        public static bool Equals(IGameTimeProperty gameTime, int minorPeriod)
        {
            return gameTime.MinorPeriod == minorPeriod;
        }
        #endregion StaticUtilityFunctions

        #endregion Equality

        #region IHasEqualityCompare

        public int GetHashCode(object obj)
        {
            // Place.GetHashCode throws when Place is null.
            return Day.GetHashCode()
                ^ Place.GetHashCode()
                ^ PeriodOfDay.GetHashCode()
                ^ MinorPeriod.GetHashCode();
        }

        #endregion IHasEqualityCompare

        public override string ToString()
        {
            return GameTimeString;
        }
    }
}
