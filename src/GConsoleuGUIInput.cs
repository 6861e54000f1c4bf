/*
 * Forwards InputField events to GConsoleuGUI: a submitted line calls OnInput and a real text
 * change calls OnChange.
 */
using UnityEngine;
using UnityEngine.UI;
// This script goes on the InputField

[AddComponentMenu("Scripts/Gconsole-uGUI/GConsoleuGUIInput")]
public class GConsoleuGUIInput : MonoBehaviour {

	[HideInInspector]
	public GConsoleuGUI uGUI;
	private string oldvalue;
	private InputField input;
	private bool _hasSubmitted;
	
	void Start(){
		input = GetComponent<InputField>();
		input.onEndEdit.AddListener(onEndEdit);
		input.onValueChanged.AddListener(onChangeEdit);
	}
	
	/// <summary>
	/// onEndEdit also fires when focus is lost. It counts as a submit only if Submit was pressed
	/// this frame or ForceSubmit set the flag.
	/// </summary>
	void onEndEdit( string line ) {
		if(Input.GetButtonDown("Submit") || _hasSubmitted)
		{
			_hasSubmitted = false;
			uGUI.OnInput();
		}
	}
	
	public void ForceSubmit() {
		_hasSubmitted = true;
		onEndEdit(input.text);
	}

	void onChangeEdit (string line) {
		// Compares against the last seen text, so an unchanged value never calls OnChange.
		if(input.text != oldvalue)
		{
			uGUI.OnChange();
		}
		oldvalue = input.text;
	}
}
