/*
 * Calendar rule holding a day, month and text, with a null text replaced by an empty string during
 * initialisation.
 */
using PRIBEVAN.Storage;


namespace Lantaro.MyChild
{
    public class CalendarDay : AbstractRule, ICalendarDay
    {
        public int Day { get; set; }
        public int Month { get; set; }
        public string Text { get; set; }

        protected override void OnInitialise()
        {
            base.OnInitialise();
            if (string.IsNullOrEmpty(Text))
            {
                Text = "";
            }
        }
    }
}
