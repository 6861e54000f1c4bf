/*
 * Shows one of two lists of GameObjects, the landscape list or the portrait list, and hides the
 * other. _screenOrientation remembers which list was applied last, so the objects are only toggled
 * when the choice changes. On start the state is reset to None and the landscape set is applied.
 */
using System.Collections.Generic;
using PRIBEVAN;
using UnityEngine;

public class OrientationSpecificArtUpdater : ManagedBehaviour
{
	[SerializeField] private List<GameObject> _landscapeObjects;
	[SerializeField] private List<GameObject> _portraitObjects;
	
	private enum Orientation { None, Landscape, Portrait }

	private Orientation _screenOrientation;

	public List<GameObject> GetPCGameObjects()
	{
		return _landscapeObjects;
	}

	protected override void OnStart()
	{
		base.OnStart();

		// Resetting to None makes sure the method below always applies the landscape set on start.
		_screenOrientation = Orientation.None;
		UpdateArtAssetsForCurrentBuildTarget();
	}


	private void Update()
	{
	}

	private void UpdateArtAssetsForCurrentBuildTarget()
	{
		if (_screenOrientation != Orientation.Landscape)
		{
			_screenOrientation = Orientation.Landscape;

			// Null lists, empty lists and null entries are all skipped.
			if (!_landscapeObjects.IsNullOrEmpty())
			{
				foreach (var art in _landscapeObjects)
				{
					if (art != null)
					{
						art.SetActive(true);
					}
				}
			}
			
			if (!_portraitObjects.IsNullOrEmpty())
			{
				foreach (var art in _portraitObjects)
				{
					if (art != null)
					{
						art.SetActive(false);
					}
				}
			}
		}
	}
	
	private void UpdateArtAssetForCurrentAspectRatio()
	{
		if(Screen.width > Screen.height)
		{
			if (_screenOrientation != Orientation.Landscape)
			{
				_screenOrientation = Orientation.Landscape;
				
				if (!_landscapeObjects.IsNullOrEmpty())
				{
					foreach (var art in _landscapeObjects)
					{
						if (art != null)
						{
							art.SetActive(true);
						}
					}
				}
				
				if (!_portraitObjects.IsNullOrEmpty())
				{
					foreach (var art in _portraitObjects)
					{
						if (art != null)
						{
							art.SetActive(false);
						}
					}
				}
			}
		}
		else
		{
			if (_screenOrientation != Orientation.Portrait)
			{
				_screenOrientation = Orientation.Portrait;
				
				if (!_landscapeObjects.IsNullOrEmpty())
				{
					foreach (GameObject art in _landscapeObjects)
					{
						art.SetActive(false);
					}
				}
				
				if (!_portraitObjects.IsNullOrEmpty())
				{
					foreach (GameObject art in _portraitObjects)
					{
						art.SetActive(true);
					}
				}
			}
		}
	}
}
