/*
 * Remembers whether a drag is under way, so CancelDragOnTarget sends a new end-drag event to the
 * assigned EventTrigger only between StartedDragging and StoppedDragging.
 */
using UnityEngine;
using DG.Tweening;
using DialogueModel;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ForcedEndDrag : PRIBEVAN.ManagedBehaviour {
    public EventTrigger targetEventTrigger;

    private bool _startedDragging;

    public void StartedDragging() {
        _startedDragging = true;
    }

    public void StoppedDragging() {
        _startedDragging = false;
    }

    public void CancelDragOnTarget() {
        if (targetEventTrigger != null && _startedDragging) {
            targetEventTrigger.OnEndDrag(new PointerEventData(EventSystem.current));
        }
    }
}
