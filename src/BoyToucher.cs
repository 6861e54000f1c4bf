/*
 * Turns pointer clicks and drags on a body-part hit area into BodyMessage broadcasts tagged with
 * bodyPart. Click and drag-start broadcast only when the raycast hits this object, the Live2D
 * manager and a Live2DRepositioner both exist, and a CanvasGroup sits two levels up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using PRIBEVAN;
using Partner;
using Lantaro.MyChild;

public class BoyToucher : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public BodyPart bodyPart;

	public void OnPointerClick(PointerEventData data)
	{
		if (data.pointerCurrentRaycast.gameObject == gameObject && LAppLive2DManager.Instance != null && Game.Find<Live2DRepositioner>() != null)
		{
			CanvasGroup fade = transform.parent.parent.gameObject.GetComponent<CanvasGroup>();
			{
				if (fade != null)
				{
					Message.Custom<BodyMessage>().Broadcast(bodyPart, BodyInputType.Click);
				}
			}
		}
	}

	public void OnDrag(PointerEventData data)
	{
	}

	public void OnBeginDrag(PointerEventData data)
	{
		if (data.pointerCurrentRaycast.gameObject == gameObject && LAppLive2DManager.Instance != null && Game.Find<Live2DRepositioner>() != null)
		{
			CanvasGroup fade = transform.parent.parent.gameObject.GetComponent<CanvasGroup>();
			// A drag counts only when the group is at least 0.95 opaque, so drags during most of a
			// fade are ignored.
			if (fade != null && fade.alpha >= 0.95f)
			{
				Message.Custom<BodyMessage>().Broadcast(bodyPart, BodyInputType.StartDrag);
			}
		}
	}

	public void OnEndDrag(PointerEventData data)
	{
		// End of drag is broadcast with no checks at all.
		Message.Custom<BodyMessage>().Broadcast(bodyPart, BodyInputType.EndDrag);
	}
}
