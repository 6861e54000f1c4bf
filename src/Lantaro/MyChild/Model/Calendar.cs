/*
 * Shows the in-game date on a calendar widget. Whenever game time changes or the language
 * switches, the current game day is turned into a real date counted from 19 July 1951. The day
 * number is then written out and coloured, and a localised, upper-cased month abbreviation is
 * written with a text direction and style chosen per language. All listeners are attached in
 * OnGameLoaded, so nothing updates before the game has loaded. A press counter counts button
 * clicks and is cleared whenever the PeriodOfDay property changes.
 */
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.Commands;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Globalization;

namespace Lantaro.MyChild.Model
{
    public class Calendar : ManagedBehaviour
    {
        #region Month Switching multi language adaption
        // These are the known pointsizes in Unity where the text starts hitting the borders.
        const int RUSSIAN_TURKISH_MIN_FONT_SIZE = 130;
        const int ARABIC_MIN_FONT_SIZE = 93;
        float normalFontSizeMin;

        #endregion Month Switching multi language adaption

        private DateTime _dateTime;
        protected GameTimeService _gameTimeService;

        public ActivityRestrictionsHandler FreeActivity;
        public TextMeshProUGUI dayTextMeshPro;
        public TextMeshProUGUI monthTextMeshPro;
        
        private int _day;
        private Button _button;
        /// <summary>
        /// Counts clicks on the calendar button from 1 to 5, and falls back to 0 on the sixth click
        /// or when the period of day changes.
        /// </summary>
        private int _pressCount;
        
        //override red of specific days - day numbers
        public static List<int> RedOverrideDays = new List<int>() { 159, 304 };

        protected override void OnRegister()
        {
            base.OnRegister();

            Game.Register(this);
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            _gameTimeService = Singleton<GameTimeService>.Instance;
            _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);

            UpdateCalendar();
            _button = GetComponent<Button>();
            // Removing before adding leaves a single subscription if OnGameLoaded runs again; the
            // language listener below uses the same pair.
            _button.onClick.RemoveListener(OnClick);
            _button.onClick.AddListener(OnClick);
            
            GlobalProperties.Register("PeriodOfDay", OnTimeChanged);

            Singleton<LocalisationService>.Instance.OnLanguageUpdated.RemoveListener(LanguageUpdated);
            Singleton<LocalisationService>.Instance.OnLanguageUpdated.AddListener(LanguageUpdated);
        }

        void LanguageUpdated()
        {
            UpdateCalendar();
        }

        private void OnTimeChanged(GameProperty property)
        {
            _pressCount = 0;
        }

        private void OnClick()
        {
            _pressCount++;

            // On the sixth click the counter resets.
            if (_pressCount > 5)
            {
                _pressCount = 0;
            }
        }

        private void OnDaySkip()
        {
            GameEventService.Fire("Utility/Day2DayTransition", this);
        }

        private void OnDayTimeChanged()
        {
            UpdateCalendar();
        }

        private void UpdateCalendar()
        {
            // Day 1 maps to the start date itself, so the offset is the day minus one: day 14
            // gives 19 July + 13 days = 1 August 1951, shown as "1".
            _day = GetDay();
            _dateTime = new DateTime(1951,7,19); //new age of mil start date
            _dateTime = _dateTime.AddDays(_day - 1); //day1 day 2 day x
            dayTextMeshPro.text = _dateTime.Day.ToString(CultureInfo.InvariantCulture);
            // Sundays are red and every other day is black; days listed in RedOverrideDays are
            // then forced red, whatever their weekday.
            dayTextMeshPro.color = (_dateTime.DayOfWeek == DayOfWeek.Sunday) ? Color.red : Color.black;
            if(RedOverrideDays.Contains(_day))
            {
                dayTextMeshPro.color = Color.red;
            }


            #region Month Switching multi language adaption
            string currentLanguage = LocalisationService.GetLanguage();

            // These names must match exactly, including case, while the Arabic test ignores case.
            // Only the fallback branch resets fontSizeMin, so the listed languages and Arabic keep
            // whatever minimum the text already had.
            if (currentLanguage == "Turkish" || currentLanguage == "Russian" || currentLanguage == "French" || currentLanguage == "Korean" || currentLanguage == "Chinese" || currentLanguage == "Japanese")
            {
                monthTextMeshPro.fontStyle = FontStyles.Normal;
                monthTextMeshPro.isRightToLeftText = false;
            }
            else if (currentLanguage.Equals("Arabic", StringComparison.OrdinalIgnoreCase))
            {
                monthTextMeshPro.fontStyle = FontStyles.Bold;
                monthTextMeshPro.isRightToLeftText = true;
            }
            else
            {
                monthTextMeshPro.fontSizeMin = normalFontSizeMin;
                monthTextMeshPro.fontStyle = FontStyles.Normal;
                monthTextMeshPro.isRightToLeftText = false;
            }
            monthTextMeshPro.text = GetMonthAbbrevText(_dateTime, true);


            #endregion Month Switching multi language adaption
        }

        /// <summary>
        /// Builds the localisation key from the English full month name, so August gives
        /// "Time_Month_Abbreviated_August". If that key is missing it falls back to the
        /// three-letter form such as "Aug", and toUpper turns either result into capitals like
        /// "AUG".
        /// </summary>
        public static string GetMonthAbbrevText(DateTime dt, bool toUpper)
        {
            // InvariantCulture keeps the key in English whatever the device culture is, so the
            // same key set is looked up everywhere.
            var key = "Time_Month_Abbreviated_" + dt.ToString("MMMM", CultureInfo.InvariantCulture);
            var result = dt.ToString("MMM", CultureInfo.InvariantCulture);

            if (LocalisationService.HasKey(key, true))
            {
                result = LocalisationService.GetText(key);
            }

            if (toUpper)
            {
                result = result.ToUpper();
            }

            return result;
        }

        private int GetDay()
        {
            return Singleton<GameTimeService>.Instance.Day;
        }

    }
}
