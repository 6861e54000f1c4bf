/// <summary>
/// Holds the calendar day key strings, each equal to its own identifier, with a DummyCalendarDay
/// entry beside three numbered days.
/// </summary>
public static class CalendarDayKeys
{
    public const string CalendarDay_01 = "CalendarDay_01";
	
    public const string CalendarDay_02 = "CalendarDay_02";
    
    public const string CalendarDay_03 = "CalendarDay_03";
    
    public const string DummyCalendarDay = "DummyCalendarDay";
}
