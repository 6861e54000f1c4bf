/*
 * Service holding scene-wide Live2D helpers: a model proxy taken from the Inspector or else found
 * once with FindObjectOfType, an optional antialiasing effect toggle, and a check on the chosen
 * character.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;

public class Live2DManager : Service<Live2DManager>
{
	[SerializeField]
	LAppModelProxy	_live2DController = null;
	public LAppModelProxy Live2DController
	{
		get
		{
			if ( _live2DController == null )
			{
				_live2DController = FindObjectOfType<LAppModelProxy>();
			}
			return _live2DController;
		}
	}

	[SerializeField]
	UnityStandardAssets.ImageEffects.Antialiasing _antiAliasing = null;

	public void SetAntialiasingEnabled( bool enabled )
	{
		if ( _antiAliasing != null )
		{
			_antiAliasing.enabled = enabled;
		}
	}

	public bool ChildIsKlaus()
	{
		return GlobalProperties.Get<string>("ChosenCharacter", null) == "Klaus";
	}
}
