using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;

/// <summary>
/// Draws the in-game month from the game day and marks past days and days that have a calendar
/// entry.
/// </summary>
public class CalendarHandler : MonoBehaviour
{
    public GameObject[] calendarDays;
    public Text CloseupDay;
    public Text CloseupText;

    private List<CalendarDay> _thisMonthDays = new List<CalendarDay>();

    private int _currentSetMonth;
    private int _day;
    private int _month;

    private DateTime _dateTime;

    private void Start()
    {
        InitialMonthSetup();
    }


    /// <summary> 
    /// This Method make the calendar default and make the play with the actual day View
    /// </summary>
    /// 
    public void InitialMonthSetup()
    {
        SetDateTime();

        // The grid is only rebuilt when no month is set yet or the month has changed.
        if (_currentSetMonth == 0 || _currentSetMonth != _month)
        {
            CleanUpDays();
            UpdateMonthDays();
            MarkDaysOnCalendar();
        }
    }

    private void CleanUpDays()
    {
        foreach (var t in calendarDays)
        {
            t.GetComponent<CalendarCell>().ClearAll();
            t.GetComponent<Button>().enabled = false;
        }
    }

    /// <summary> 
    /// Make it easier to split Date time into day and month 
    /// </summary>
    ///
    private void SetDateTime()
    {
        // Game day 1 maps to this fixed start date, so game day 14 becomes the 1st of August.
        _dateTime = new DateTime(1951, 7, 19);

        _dateTime = _dateTime.AddDays(Singleton<GameTimeService>.Instance.Day - 1);
    
        _day = _dateTime.Day;
        _month = _dateTime.Month;
    }

    /// <summary> 
    /// This Method is attaching all the list of calendarDays inside GameRules to the _thisMonthDays if month matches 
    /// </summary>
    /// 
    private void UpdateMonthDays()
    {
        _thisMonthDays.Clear();
        
        // Only entries whose month equals the current month are kept.
        ICollection<ICalendarDay> calendarDays = GameRules<MyChildRules>.Get<ICalendarDay>();

        // Take day items and see if it matches what comes from the calendar day list game rule
        foreach (var day in calendarDays)
        {
            // checking if month match the current month 
            if (day.Month == _month)
            {
                _thisMonthDays.Add(day as CalendarDay);
            }
        }

        // Empties the collection returned by the rules after it has been read.
        calendarDays.Clear();
    }


    /// <summary> 
    /// This Method MarkDaysOnCalendar is looping through all the UI Day and looking up if they matches any day coming from CalendarDay
    /// It is also LOOKING FOR DAYS THAT THE CHARACTER SHOULD BE ABLE TO OPEN THE TEXT box
    /// </summary>
    /// <remarks>
    /// Calendar places the days in the tiny squares even if an available days does not come the game rule list for day.
    /// If the day does not exist it keeps it empty left and makes the play unable to click on it.
    /// Special message shows on click in case of having completed or missed the day.
    /// </remarks>
    private void MarkDaysOnCalendar()
    {
        // DayOfWeek gives Sunday as 0; it is moved to 7 so weeks start on Monday and grid slot 1
        // is Monday.
        int firstDayOfWeek = (int)(new DateTime(1951, _month, 1).DayOfWeek);

        if (firstDayOfWeek == 0)
        {
            firstDayOfWeek = 7;
        }

        // Days are filled in from the weekday slot of the 1st until the month's day count is
        // reached; any slots left over stay empty.
        int days = DateTime.DaysInMonth(1951, _month);
        
        // Value for days visualization coordination
        int nthDayOnCalendar = 1;
        int day = 1;
        
        foreach (GameObject dayObj in calendarDays)
        {
            // it will go through each small squares on calendar days
            if (nthDayOnCalendar >= firstDayOfWeek && day <= days)
            {
                var cell = dayObj.GetComponent<CalendarCell>();
                cell.SetDay(day);

                // if the day is smaller than current game rule day set the day marked as completed
                // and make the app disable the interaction to open letter
                if (day < _day)
                {
                    cell.SetCrossedDay(); // This defines completed day
                }

                // Only days with an entry get their button turned on; every other square stays
                // unclickable.
                if (IsActiveDay(day))
                {
                    cell.SetActiveDay(); // This defines opens the panel
                    dayObj.GetComponent<Button>().enabled = true;
                }

                day++;
            }

            nthDayOnCalendar++;
        }
    }

    /// <summary> 
    /// Checking if a day entry matches this day number prompt in the days of a given month 
    /// </summary>
    private bool IsActiveDay(int day)
    {
        foreach (var d in _thisMonthDays)
        {
            if (d.Day == day)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary> 
    /// Looping through to find the day entry for a given day part of the month.
    /// </summary>
    private CalendarDay GetCalendarDay(int day)
    {
        foreach (var d in _thisMonthDays)
        {
            if (d.Day == day)
            {
                return d;
            }
        }

        return null;
    }

    /// <summary> 
    /// Make UI match the day array index and populates day UI panel plus the label and can be moved to something
    /// more hierarchical in the future but will do for now.
    /// </summary>
    public void PopulateDayCloseup(CalendarCell calendarCell)
    {
        CalendarDay calendarDay = GetCalendarDay(calendarCell.day);

        CloseupDay.text = calendarCell.day.ToString();
        CloseupText.text = calendarDay.Text;
    }
}
