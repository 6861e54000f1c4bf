/*
 * Tracks a deadline in game time measured from the day it is created, and calls expiredCallback on
 * each game-time change at or past it. The constructor subscribes to OnGameTimeChanged, and
 * CalculatePromiseEndPeriods must run afterwards to fix the end point; expiredCallback must be set
 * before time next changes.
 */
using System;
using System.Linq;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild {
    public class GameDuration {
        public Action expiredCallback;

        private readonly int _days;
        private readonly int _numOfMajorPeriods;
        private readonly int _startDayPromisse;
        private PRIBEVAN.GameTime.TimeOfDayPeriod _promiseEndTimeOfDayPeriod;
        private int _promiseEndDay;

        public GameDuration(int inDays, int inNumOfMajorPeriods) {
            _days = inDays;
            _numOfMajorPeriods = inNumOfMajorPeriods;
            _startDayPromisse = GameTimeService.Instance.Day;

            GameTimeService.Instance.OnGameTimeChanged.AddListener(OnTimeChanged);
        }

        public void CalculatePromiseEndPeriods() {
            // Period counts take precedence over days when both are positive. The current period's
            // value is shifted left by the count and clamped to the largest enum value: a value of
            // 2 with a count of 2 gives 8, which the clamp then bounds.
            if (_numOfMajorPeriods > 0) {
                //the maximum value of the TimeOfDayPeriod
                int maxPeriodOfTheDay = (int)System.Linq.Enumerable.Max(Enum.GetValues(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)).Cast<PRIBEVAN.GameTime.TimeOfDayPeriod>());
                //shifting and clamping the current time of day to avoid conflict values
                _promiseEndTimeOfDayPeriod = (PRIBEVAN.GameTime.TimeOfDayPeriod)Mathf.Clamp((int)GameTimeService.Instance.PeriodOfDay << _numOfMajorPeriods, 0, maxPeriodOfTheDay);
            } else if (_days > 0) {
                    _promiseEndDay = _startDayPromisse + _days;
            }
        }

        private void OnTimeChanged() {
            // In period mode any later day also counts as expired. The callback fires again on
            // every later change, so receivers must tolerate repeats.
            if (_numOfMajorPeriods > 0) {
                if (GameTimeService.Instance.Day > _startDayPromisse || (GameTimeService.Instance.Day == _startDayPromisse && GameTimeService.Instance.PeriodOfDay >= _promiseEndTimeOfDayPeriod)) {
                    expiredCallback.Invoke();
                    return;
                }
            } else if (_days > 0) {
                if (GameTimeService.Instance.Day >= _promiseEndDay) {
                    expiredCallback.Invoke();
                }
            }
        }
    }
}
