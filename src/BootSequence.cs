/*
 * Runs BootSequencePart steps one at a time after StartBootSequence, using the list as a queue
 * headed by index 0. Update starts the head step, waits until it reports IsFinished, then removes
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BootSequence : MonoBehaviour
{
    public List<BootSequencePart> BootSequenceParts = new List<BootSequencePart>();

    public UnityEvent OnFinishedBootSequence = new UnityEvent();

    bool _hasStartedBootSequence;

    [ContextMenu("Start Sequence")]
    public void StartBootSequence()
    {
        _hasStartedBootSequence = true;
    }

    void Update()
    {
        if(_hasStartedBootSequence == false)
        {
            return;
        }


        if(BootSequenceParts.Count == 0)
        {
            // Disabling stops further Update calls, so the finished event fires only once.
            enabled = false;
            OnFinishedBootSequence?.Invoke();

            return;
        }

        if(BootSequenceParts[0] == null)
        {
            // Null entries are dropped one per frame without starting anything.
            BootSequenceParts.RemoveAt(0);
            return;
        }

        var currentBootSequenceStep = BootSequenceParts[0];

        if(currentBootSequenceStep.HasStarted == false)
        {
            currentBootSequenceStep.StartSequence();
        }
        else
        {
            if (currentBootSequenceStep.IsFinished == true)
            {
                BootSequenceParts.RemoveAt(0);
            }
        }
    }
}
