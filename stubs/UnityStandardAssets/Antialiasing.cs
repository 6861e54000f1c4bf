// Stands in for Unity Standard Assets' Antialiasing image effect; nothing is drawn, only its enabled state is kept.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Antialiasing : MonoBehaviour { }
}
