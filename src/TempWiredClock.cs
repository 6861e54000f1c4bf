/*
 * Drives a clock face from the game time service through several elements. A pointer rotates
 * across a 100-degree arc, one overlay's fill tracks progress within the current major period, and
 * a secondary overlay fills in quarters per major period. It also sets a tint color and a period
 * sprite. OnDayTimeChanged tweens each value over one second and snaps to the recomputed target on
 * completion. ForceUpdate sets the same values at once and, when no service is held, fetches it
 * and subscribes OnDayTimeChanged. GetPeriodNum returns a period number and, as a side effect,
 * sets the overlay color and the period sprite.
 */
using System.Collections.Generic;
using DG.Tweening;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Temp clock for that wired clock with the colors that changes depending on day time
/// </summary>
public class TempWiredClock : TempClock
{
    public Image secundaryOverly;
    public Image TimePeriodImage;
    public Sprite[] TimePeriods;
    
    /// <summary>
    /// Channel values are stored on a 0 to 255 scale and divided by 256 when applied in
    /// GetPeriodNum; for example, 53 becomes about 0.207.
    /// </summary>
    private List<Color> _overlayColors = new List<Color>();

    /// <summary>
    /// The pointer's z rotation runs from -38.60 at the first minor period towards -138.60. This
    /// 100-degree arc is split evenly among the minor periods.
    /// </summary>
    private const float _pointerMinLimit = -38.60f;
    private const float _pointerMaxLimit = -138.60f;

    protected override void OnStart()
    {
        base.OnStart();
        PopulateColorArray();
    }

    protected override void OnDayTimeChanged()
    {
        _ = pointer.DOLocalRotate(new Vector3(pointer.localRotation.x, pointer.localRotation.y,
                PointerRotation()), 1f)
            .OnComplete(() =>
            {
                // OnComplete recomputes the target, so the pointer ends at the value for the
                // current time even if the time changed during the tween.
                pointer.localRotation = Quaternion.Euler(pointer.localRotation.x, pointer.localRotation.y,
                    PointerRotation());
            });

        _ = DOTween.To(() => overlay.fillAmount, x => overlay.fillAmount = x,
            Offset(),
            1f).OnComplete(() => { overlay.fillAmount = Offset(); });

        // Evaluating GetMajorRotation here also sets the overlay color and the period sprite
        // through GetPeriodNum.
        _ = DOTween.To(() => secundaryOverly.fillAmount, x => secundaryOverly.fillAmount = x,
            GetMajorRotation(),
            1f).OnComplete(() => { secundaryOverly.fillAmount = GetMajorRotation(); });

        UpdateIcon();
        UpdateTimePeriodImage();
    }

    private void PopulateColorArray()
    {
        if (_overlayColors.Count == 0)
        {
            _overlayColors.Add(new Color(53, 118, 134));
            _overlayColors.Add(new Color(38, 90, 146));
            _overlayColors.Add(new Color(202, 176, 60));
            _overlayColors.Add(new Color(90, 48, 59));
        }
    }

    private void UpdateTimePeriodImage()
    {
        if (TimePeriods.Length == 0 || TimePeriodImage == null)
        {
            return;
        }
        // Evening, EveningOvertime and Night share the fourth sprite, and Undefined uses the
        // first, so TimePeriods needs at least four entries.
        switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
        {
            case TimeOfDayPeriod.Undefined:
            case TimeOfDayPeriod.Morning:
                TimePeriodImage.sprite = TimePeriods[0];
                break;
            case TimeOfDayPeriod.Noon:
                TimePeriodImage.sprite = TimePeriods[1];                
                break;
            case TimeOfDayPeriod.Afternoon:
                TimePeriodImage.sprite = TimePeriods[2];              
                break;
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
                TimePeriodImage.sprite = TimePeriods[3];                
                break;
            case TimeOfDayPeriod.Night:
                TimePeriodImage.sprite = TimePeriods[3];               
                break;
        }
    }

    private int GetPeriodNum()
    {
        // Morning through Evening map to 1 through 4, EveningOvertime and Night also give 4, and
        // any other period counts as 1. Each case also applies the matching color and keeps the
        // current alpha.
        switch (_gameTimeService.GetMajorTimePeriod().MajorPeriod)
        {
            case TimeOfDayPeriod.Morning:
            {
                if (TimePeriods.Length > 0 && TimePeriodImage != null) TimePeriodImage.sprite = TimePeriods[0];
                overlay.color = new Color(_overlayColors[0].r / 256, _overlayColors[0].g / 256, _overlayColors[0].b / 256,overlay.color.a);
                return 1;
            }
            case TimeOfDayPeriod.Noon:
            {
                if (TimePeriods.Length > 0 && TimePeriodImage != null) TimePeriodImage.sprite = TimePeriods[1];
                overlay.color = new Color(_overlayColors[1].r / 256, _overlayColors[1].g / 256, _overlayColors[1].b / 256,overlay.color.a);
                return 2;
            }
            case TimeOfDayPeriod.Afternoon:
            {
                if (TimePeriods.Length > 0 && TimePeriodImage != null) TimePeriodImage.sprite = TimePeriods[2];
                overlay.color = new Color(_overlayColors[2].r / 256, _overlayColors[2].g / 256, _overlayColors[2].b / 256,overlay.color.a);
                return 3;
            }
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
            {
                if (TimePeriods.Length > 0 && TimePeriodImage != null) TimePeriodImage.sprite = TimePeriods[3];
                overlay.color = new Color(_overlayColors[3].r / 256, _overlayColors[3].g / 256, _overlayColors[3].b / 256,overlay.color.a);
                return 4;
            }
            case TimeOfDayPeriod.Night:
            {
                if (TimePeriods.Length > 0 && TimePeriodImage != null) TimePeriodImage.sprite = TimePeriods[3];
                overlay.color = new Color(_overlayColors[3].r / 256, _overlayColors[3].g / 256, _overlayColors[3].b / 256,overlay.color.a);
                return 4;
            }
            default:
                return 1;
        }
    }

    private float PointerRotation()
    {
        var num = _gameTimeService.GetMajorTimePeriod().NumMinorPeriods;

        // Example: with 4 minor periods each step is 100 / 4 = 25 degrees, so minor period 3 gives
        // -38.6 - 25 * 2 = -88.6.
        var offSet = (Mathf.Abs(_pointerMaxLimit - _pointerMinLimit)) / num;

        return _pointerMinLimit - (offSet * (_gameTimeService.MinorPeriod - 1));
    }

    protected override float GetMajorRotation()
    {
        // Gives 0, 0.25, 0.5 or 0.75 for period numbers 1 to 4, which becomes the fill of the
        // secondary overlay.
        return (GetPeriodNum() - 1) * 0.25f;
    }

    protected override float GetMinorRotation()
    {
        var num = _gameTimeService.GetMajorTimePeriod().NumMinorPeriods;
        // Because the arc is 100, this reduces to (MinorPeriod - 1) / NumMinorPeriods; for
        // example, minor period 3 of 4 gives 0.5.
        return (Mathf.Abs(_pointerMaxLimit - _pointerMinLimit)) / num * (_gameTimeService.MinorPeriod - 1) / 100;
    }

    private float Offset()
    {
        var period = _gameTimeService.GetMajorTimePeriod().MajorPeriod;

        // Fill values are set by hand per minor period. Morning uses 0, 0.347 and 0.638. Noon and
        // Afternoon use 0, 0.306, 0.5 and 0.705. Evening and Night use 0 and 0.5. Any later minor
        // period fills to 1, and any other major period gives 0.
        switch (period)
        {
            case TimeOfDayPeriod.Morning:
                switch (_gameTimeService.MinorPeriod)
                {
                    case 1:
                        return 0;
                    case 2:
                        return 0.347f;
                    case 3:
                        return 0.638f;
                    default:
                        return 1;
                }
            case TimeOfDayPeriod.Noon:
            case TimeOfDayPeriod.Afternoon:
                switch (_gameTimeService.MinorPeriod)
                {
                    case 1:
                        return 0;
                    case 2:
                        return 0.306f;
                    case 3:
                        return 0.5f;
                    case 4:
                        return 0.705f;
                    default:
                        return 1;
                }
            case TimeOfDayPeriod.Evening:
            case TimeOfDayPeriod.EveningOvertime:
            case TimeOfDayPeriod.Night:
                switch (_gameTimeService.MinorPeriod)
                {
                    case 1:
                        return 0;
                    case 2:
                        return 0.5f;
                    default:
                        return 1;
                }
            default:
                return 0;
        }
    }

    public override void ForceUpdate()
    {
        // When no service is held yet, this fetches it, subscribes OnDayTimeChanged and fills the
        // color list, so the colors GetPeriodNum indexes exist even if OnStart has not run.
        if (_gameTimeService == null)
        {
            _gameTimeService = GameTimeService.Instance;
            _gameTimeService.OnGameTimeChanged.AddListener(OnDayTimeChanged);
            PopulateColorArray();
        }
        // Sets the same targets as OnDayTimeChanged, but immediately and without tweens.
        pointer.localRotation = Quaternion.Euler(pointer.localRotation.x, pointer.localRotation.y,
            PointerRotation());
        overlay.fillAmount = Offset();
        secundaryOverly.fillAmount = GetMajorRotation();
        UpdateIcon();
        UpdateTimePeriodImage();
    }
}
