using PRIBEVAN.Events;
using PRIBEVAN.GameTime;

namespace Lantaro.MyChild.Model
{
    /// <summary>
    /// An event that sets the time of day.
    /// </summary>
    public interface ITimeEvent : IObserveableGameEvent<ITimeEvent>
    {
        TimeOfDayPeriod MajorPeriod { get; set; }
        int MinorPeriod { get; set; }
    }
}
