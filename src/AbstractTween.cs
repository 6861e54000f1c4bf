/*
 * Base for DOTween animations: subclasses store object state, build a tween and call a finish
 * callback. _fullSequence holds the running sequence so ForceKill can stop it, and OnEnable calls
 * the ResetTween hook, which is empty here.
 */
using DG.Tweening;
using PRIBEVAN;
using System;
using UnityEngine;

public abstract class AbstractTween : ManagedBehaviour {
    protected Sequence _fullSequence;

    public abstract void RunTween(Action tweenFinishedCallback);
    protected abstract void StoreTweenObjectValues();
    protected abstract void ResetTweenObjectValues();

    public virtual void OnEnable() {
        ResetTween();
    }

    public virtual void Update() {

    }

    /// <summary>
    /// Stores the object values first, then runs with a callback that only logs.
    /// </summary>
    public virtual void RunTweenInEditor() {
        PrepareTween();
        RunTween(() => Debug.Log("Finished tween"));
    }
    
    public virtual void ForceKill() {
        if(_fullSequence != null && _fullSequence.IsPlaying()) {
            _fullSequence.Kill();
        }
    }

    public virtual void ResetTween() {

    }

    public virtual void PrepareTween() {
        StoreTweenObjectValues();
    }
}
