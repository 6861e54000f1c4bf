/*
 * Panel that exposes its input field and button read-only; Clear empties the typed text.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild;

public class UserInputFeedbackPanel : AbstractPanel
{   
	[SerializeField]
	private InputField _inputField;
	public InputField InputField
	{
		get{ return _inputField; }
	}

	[SerializeField]
	private Button _button;
	public Button Button
	{
		get{ return _button; }
	}
	public void Clear()
	{
		InputField.text = string.Empty;
	}
}
