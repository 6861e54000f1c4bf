using UnityEngine;

/// <summary>
/// Adding this component has no effect at runtime, as both methods are empty.
/// </summary>
public class ReparentLive2D : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
}
