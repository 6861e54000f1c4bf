/*
 * On platforms other than Android and iPhone, a mouse press on this object's collider asks the
 * Live2D manager to switch model.
 */
using UnityEngine;

public class ButtonChangeModel : MonoBehaviour {
	void Awake()
	{
		int size = Screen.height / 14;
		new Rect(0, 0, size, size);
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Application.platform == RuntimePlatform.Android
		    || Application.platform == RuntimePlatform.IPhonePlayer) {
			foreach (Touch touch in Input.touches) {
			}
		}
	}
	
	/// <summary>
	/// On mobile the press is ignored.
	/// </summary>
	void OnMouseDown()
	{
		if (Application.platform == RuntimePlatform.Android
			|| Application.platform == RuntimePlatform.IPhonePlayer )
		{
		} else {
			LAppLive2DManager.Instance.ChangeModel();
		}
	}
}
