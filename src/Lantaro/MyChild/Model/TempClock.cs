/*
 * Animates a clock face from game time. On each time change, the pointer turns and a radial
 * overlay fills over one second, then both snap to the exact target, and the icon is swapped for
 * the period of the day. The pointer angle is the major period's quarter-turn offset minus the
 * progress through its minor periods. The fill is the size of that angle as a fraction of a full
 * turn. ForceUpdate applies the same values without animation and subscribes to time changes if
 * loading has not already done so.
 */
using DG.Tweening;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild.Model {
    public class TempClock : ManagedBehaviour {
        public RectTransform pointer;
        public Image overlay;
        public Image Icon;
        public Sprite[] Icons;

        protected GameTimeService _gameTimeService;

        protected override void OnGameLoaded() {
            base.OnGameLoaded();
            _gameTimeService = Singleton<GameTimeService>.Instance;
            _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);
        }

        protected virtual void OnDayTimeChanged() {
            pointer
                .DORotate(new Vector3(pointer.rotation.x, pointer.rotation.y, GetMajorRotation() - GetMinorRotation()), 1.0f, RotateMode.Fast)
                .OnComplete(() => { pointer.rotation = Quaternion.Euler(pointer.rotation.x, pointer.rotation.y, GetMajorRotation() - GetMinorRotation()); });

            DOTween.To(() => { return overlay.fillAmount; },
                        x => overlay.fillAmount = x,
                        Mathf.Abs(GetMajorRotation() - GetMinorRotation()) / 360f,
                        1f)
                        .OnComplete(() => { overlay.fillAmount = Mathf.Abs(GetMajorRotation() - GetMinorRotation()) / 360f; });

            UpdateIcon();
        }

        /// <summary>
        /// Each major period owns a 90-degree quarter, turning in the negative direction: Morning
        /// 0, Noon -90, Afternoon -180, Evening and EveningOvertime -270. Night and any other
        /// period map to 0.
        /// </summary>
        protected virtual float GetMajorRotation() {
            switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod) {
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Morning:
                    return 0;
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Noon:
                    return -90;
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Afternoon:
                    return -180;
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Evening:
                case PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime:
                    return -270;
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Night:
                    return 0;
            }

            return 0;
        }

        protected void UpdateIcon()
        {
            // Needs an Icon and, once any sprites are set, at least four of them: index 0 for
            // Morning or Undefined, 1 for Noon, 2 for Afternoon, and 3 for Evening,
            // EveningOvertime and Night.
            if (Icons.Length == 0 || Icon == null)
                return;

            switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
            {
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Undefined:
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Morning:
                    Icon.sprite = Icons[0];
                    return;
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Noon:
                    Icon.sprite = Icons[1];
                    return;
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Afternoon:
                    Icon.sprite = Icons[2];
                    return;
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Evening:
                case PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime:
                case PRIBEVAN.GameTime.TimeOfDayPeriod.Night:
                    Icon.sprite = Icons[3];
                    return;
            }
        }

        /// <summary>
        /// Splits the quarter evenly among the minor periods, with the first one at 0. With 3 minor
        /// periods, minor period 2 gives 30; in the Afternoon the pointer then sits at -180 - 30 =
        /// -210 and the overlay fill is 210 / 360, about 0.58.
        /// </summary>
        protected virtual float GetMinorRotation() {
            var numMinorBlocks = _gameTimeService.GetMajorTimePeriod().NumMinorPeriods;
            var rotationPerBlock = (90f / numMinorBlocks);
            return rotationPerBlock * (_gameTimeService.MinorPeriod - 1);
        }

        public virtual void ForceUpdate() {
            if(_gameTimeService == null) {
                _gameTimeService = Singleton<GameTimeService>.Instance;
                _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);
            }

            pointer.rotation = Quaternion.Euler(pointer.rotation.x, pointer.rotation.y, GetMajorRotation() - GetMinorRotation());
            overlay.fillAmount = Mathf.Abs(GetMajorRotation() - GetMinorRotation()) / 360f;
            UpdateIcon();
        }
    }
}
