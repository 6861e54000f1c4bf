// Stands in for the Scratch Card asset's EraseProgress: the share of the card erased, read back from the mask the card's camera renders into.
using UnityEngine;

public class EraseProgress : MonoBehaviour
{
    float _progress;

    public void ResetProgress() => _progress = 0f;

    /// <summary>
    /// The erased share of the surface, 0 to 1: the mean alpha of the mask in the target texture of the
    /// camera beside it, read with Texture2D.ReadPixels; before anything is rendered, where the last reset left it.
    /// </summary>
    public float GetProgress()
    {
        var mask = GetComponent<Camera>()?.targetTexture;
        if (mask == null || mask.width * mask.height == 0) return _progress;
        var previous = RenderTexture.active;
        RenderTexture.active = mask;
        var read = new Texture2D(mask.width, mask.height);
        read.ReadPixels(new Rect(0f, 0f, mask.width, mask.height), 0, 0);
        RenderTexture.active = previous;
        float sum = 0f;
        foreach (var pixel in read.GetPixels()) sum += pixel.a;
        return _progress = sum / (mask.width * mask.height);
    }
}
