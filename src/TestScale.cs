/*
 * Context-menu actions that set this transform's local scale to full size or to 90 percent.
 */
using UnityEngine;

public class TestScale : MonoBehaviour {

	[ContextMenu("FullSize")]
	public void FullSize()
	{
		transform.localScale = Vector3.one;
	}

	[ContextMenu("SmallSize")]
	public void SmallSize()
	{
		transform.localScale = Vector3.one *0.9f;
	}
}
