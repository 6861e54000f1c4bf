/*
 * Flies movingObject along a curve to endTarget while scaling it to endScale. It can also fade a
 * CanvasGroup on the target in before the move and out after it. PrepareTween stores the object's
 * scale, position and active state and the target's alpha. When the sequence is killed, those
 * values are restored before the finish callback runs, so the moving object ends where it started.
 */
using Audio;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TweenCurveToTarget : AbstractTween {
    public bool fadeInTargetBeforeAndAfter = false;

    [SerializeField, AudioEvent]
    private string _audioEventOnStart = "SFX/GUI_Item_Move_To_Inventory";

    [SerializeField]
    public Transform movingObject;
    [SerializeField]
    public Transform curveTowards;
    [SerializeField]
    public Transform endTarget;

    private CanvasGroup _endTargetCanvasGroup;

    public bool overrideEasing = false;
    public Ease easing;

    public float duration = 2f;
    public Vector3 endScale = Vector3.one;

    private Vector3 _startScale;
    private Vector3 _movingObjectPos;
    private float _canvasStartFade;
    private bool _movingObjectActive;
    private GameObject _nullObject;

    /// <summary>
    /// Fading is switched off for good when endTarget has no CanvasGroup, since there is nothing to
    /// fade.
    /// </summary>
    public override void PrepareTween() {
        if (fadeInTargetBeforeAndAfter) {
            _endTargetCanvasGroup = endTarget.GetComponent<CanvasGroup>();
            if (_endTargetCanvasGroup == null) {
                fadeInTargetBeforeAndAfter = false;
            }
        }

        StoreTweenObjectValues();
    }

    protected override void StoreTweenObjectValues() {
        if (movingObject == null) {
            PRIBEVAN.Log.Error("Tween", "Unable to prepare TweenCurveToTarget " + this.name + " since Moving Object is null");
            return;
        }

        _startScale = movingObject.localScale;
        _movingObjectPos = movingObject.position;
        // The alpha is stored only when PrepareTween found a canvas group.
        if (_endTargetCanvasGroup != null) {
            _canvasStartFade = _endTargetCanvasGroup.alpha;
        }
        _movingObjectActive = movingObject.gameObject.activeSelf;
    }

    protected override void ResetTweenObjectValues() {
        movingObject.localScale = _startScale;
        movingObject.position = _movingObjectPos;
        if (_endTargetCanvasGroup != null) {
            _endTargetCanvasGroup.alpha = _canvasStartFade;
        }
        movingObject.gameObject.SetActive(_movingObjectActive);
    }

    public override void RunTween(Action tweenFinishedCallback) {
        // A missing reference still calls the finish callback, so a caller waiting on it is not
        // left hanging.
        if (movingObject == null) {
            PRIBEVAN.Log.Error("Tween", "Unable to Run TweenCurveToTarget " + this.name + " since Moving Object is null");
            tweenFinishedCallback();
            return;
        }
        if (endTarget == null) {
            PRIBEVAN.Log.Error("Tween", "Unable to Run TweenCurveToTarget " + this.name + " since End Target is null");
            tweenFinishedCallback();
            return;
        }

        var scale = movingObject.DOScale(endScale, duration);
        List<Vector3> pathPoints = new List<Vector3>();
        // curveTowards is optional; when it is set, the Catmull-Rom path bends through its
        // position before reaching endTarget.
        if (curveTowards != null) {
            pathPoints.Add(curveTowards.position);
        }
        pathPoints.Add(endTarget.position);
        var path = movingObject.DOPath(pathPoints.ToArray(), duration, PathType.CatmullRom, PathMode.Sidescroller2D);

        AudioManager.Controller.PlayAudioEvent(_audioEventOnStart);
        _fullSequence = DOTween.Sequence();
        if (overrideEasing) {
            _fullSequence = _fullSequence.SetEase(easing);
        }
        // In this branch the moving object is hidden when its scale ends. The order is a 0.5 s
        // fade-in, the path with the scale, then a 0.5 s fade-out, so a 2 s duration gives 3 s in
        // all.
        if (fadeInTargetBeforeAndAfter) {
            scale = scale.OnComplete(() => {
                movingObject.gameObject.SetActive(false);
            });

            // Always start target invisible
            _endTargetCanvasGroup.alpha = 0f;
            var fadeIn = _endTargetCanvasGroup.DOFade(1f, 1f / 2f);
            var fadeOut = _endTargetCanvasGroup.DOFade(0f, 1f / 2f);

            _fullSequence
                .Append(fadeIn)
                .Append(path)
                .Join(scale)
                .Append(fadeOut);
        }
        else {
            _fullSequence
                .Append(path)
                .Join(scale);
        }
        // OnKill also fires on normal completion, because the sequence auto-kills by default, so
        // the restore runs either way.
        _fullSequence.OnKill(() => {
            ResetTweenObjectValues();
            tweenFinishedCallback();
        });
    }
}
