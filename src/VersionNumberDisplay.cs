/*
 * Shows Application.version in the assigned text field on Awake, and does nothing if no field is
 * assigned.
 */
using PRIBEVAN;
using PRIBEVAN.Utils;
using TMPro;
using UnityEngine;

public class VersionNumberDisplay : MonoBehaviour
{
	[SerializeField] TextMeshProUGUI _textContainer;
		
	void Awake() {
		if (_textContainer != null) {
			_textContainer.text = Application.version;
		}
	}
}
