/*
 * Base for boot steps: subclasses call these base methods so that BootSequence sees HasStarted and
 * IsFinished change.
 */
using UnityEngine;

public abstract class BootSequencePart : PRIBEVAN.ManagedBehaviour
{
    public bool HasStarted { get; protected set; }
    public bool IsFinished { get; protected set; }

    public virtual void StartSequence()
    {
        HasStarted = true;
    }

    public virtual void FinishSequence()
    {
        IsFinished = true;
    }
}
