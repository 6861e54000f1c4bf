/*
 * Fills a chapter menu button with the chapter's localised title and with a calendar showing the
 * day and month the chapter starts. Both come from the chapter rule named in _chapterName. They
 * are set on start and again on every language change, and each frame the three texts are shown or
 * hidden to match the canvas group's interactable flag.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
    public class ChapterMenuInfo : ManagedBehaviour
    {
        [SerializeField, Chapter] private string _chapterName;
        [SerializeField] private TMP_Text _buttonText;
        
        [SerializeField] private TMP_Text _calendarMonthText;
        [SerializeField] private TMP_Text _calendarDateText;

        [Tooltip("Used for checking interactable state. Hides text if not interactable")]
        [SerializeField] private CanvasGroup _canvasGroup;

        protected override void OnStart()
        {
            base.OnStart();
            UpdateButton();
            UpdateCalendar();

            // Removing the listener before adding it keeps a single subscription if OnStart runs
            // more than once.
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
        }

        private void LanguageUpdated()
        {
            UpdateButton();
            UpdateCalendar();
        }

        private void Update()
        {
            // Without a canvas group, the texts keep whatever active state they already had.
            if (_canvasGroup == null)
                return;
            
            bool visible = _canvasGroup.interactable;
            
            _buttonText.gameObject.SetActive(visible);
            _calendarDateText.gameObject.SetActive(visible);
            _calendarMonthText.gameObject.SetActive(visible);
        }

        private void UpdateButton()
        {
            _buttonText.text = GetChapterName();
        }

        /// <summary>
        /// An empty or unknown chapter name logs an error and gives an empty title.
        /// </summary>
        private string GetChapterName()
        {
            if (!ValidChapter())
            {
                Log.Error("Chapter was invalid");
                return "";
            }

            Chapter chapter = GameRules<MyChildRules>.Get<Chapter>(_chapterName);
            
            return GameRules<MyChildRules>.GetLocalisedGameText<Chapter>(chapter.LocalisationKey, _chapterName, "Title");
        }

        /// <summary>
        /// Day numbers count from 1 on a fixed start date: StartDay 1 shows the start date itself,
        /// StartDay 10 shows the date nine days later, and an invalid chapter (day 0) shows the day
        /// before. Sundays are red, and any day listed in Calendar.RedOverrideDays is red too,
        /// whatever its weekday.
        /// </summary>
        private void UpdateCalendar()
        {
            int chapterDay = GetChapterStartDate();

            var start = new System.DateTime(1951, 7, 19);
            var chapterDate = start.AddDays(chapterDay - 1);

            _calendarDateText.text = chapterDate.Day.ToString();
            _calendarDateText.color = (chapterDate.DayOfWeek == System.DayOfWeek.Sunday) ? Color.red : Color.black;
            if (Calendar.RedOverrideDays.Contains(chapterDay))
            {
                _calendarDateText.color = Color.red;
            }

            _calendarMonthText.text = Calendar.GetMonthAbbrevText(chapterDate, true);
        }

        private int GetChapterStartDate()
        {
            if (!ValidChapter())
                return 0;

            Chapter chapterStorage = GameRules<MyChildRules>.Get<Chapter>(_chapterName);

            return chapterStorage.StartDay;
        }


        private bool ValidChapter()
        {
            if (string.IsNullOrEmpty(_chapterName))
                return false;

            if(!GameRules<MyChildRules>.Contains<Chapter>(_chapterName))
                return false;
            
            return true;
        }
    }

}
