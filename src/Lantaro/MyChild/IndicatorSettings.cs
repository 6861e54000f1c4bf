/*
 * Asset holding settings for a flashing indicator. While the game is playing, editing the asset in
 * the inspector fires OnValuesChanged so listeners can apply the new values.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;

namespace Lantaro.MyChild
{
	[CreateAssetMenu(menuName = "ScriptableObject/IndicatorSettings")]
	public class IndicatorSettings : ScriptableObject
	{
		public Color flashColor = Color.white;
		[HideInInspector] public UnityEvent OnValuesChanged = new UnityEvent();
		[Range(0f, 1f)] public float flashAmount = 0.243f;
		public float speed = 0.7f;
		public float delayBetweenFlash = 1;
		public bool isActive = true;

		public void OnValidate()
		{
			// Outside play mode, inspector edits fire no event.
			if (!Application.isPlaying)
				return;
			
			OnValuesChanged.Invoke();
		}
	}
}
