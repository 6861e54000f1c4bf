/*
 * Exposes a time-of-day period, how many minor periods it has, the period that follows it and
 * whether it runs automatically, all as read-only data behind IMajorTimePeriod.
 */
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using UnityEngine;


namespace Lantaro.MyChild
{
    public class MajorTimePeriod : AbstractRule, IMajorTimePeriod
    {
        public int NumMinorPeriods { get; private set; }

        /// <summary>
        /// The <see cref="TimeOfDayPeriod"/> that this <see cref="MajorTimePeriod"/> hold
        /// </summary>
        public TimeOfDayPeriod MajorPeriod { get; private set; }


        public TimeOfDayPeriod NextTimePeriod { get; private set; }
        public bool AutomaticRun { get; private set; }
    }
}
