// Stands in for the Scratch Card asset's EraseProgress: the share of the card erased, which the asset reads from the rendered mask. Nothing is rendered here, so the share stays where the last reset left it.
using UnityEngine;

public class EraseProgress : MonoBehaviour
{
    float _progress;

    public void ResetProgress() => _progress = 0f;

    /// <summary>The erased share of the surface, 0 to 1.</summary>
    public float GetProgress() => _progress;
}
