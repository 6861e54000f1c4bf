// Stands in for SRF's Transform extensions.
using UnityEngine;

namespace SRF
{
    public static class SRFTransformExtensions
    {
        /// <summary>Destroys the GameObject of every child.</summary>
        public static void DestroyChildren(this Transform t)
        {
            foreach (Transform child in t) Object.Destroy(child.gameObject);
        }
    }
}
