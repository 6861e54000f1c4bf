// Stands in for a Fabric audio middleware component (a group of sounds): keeps its volume.
using UnityEngine;

namespace Fabric
{
    public class Component : MonoBehaviour
    {
        public float Volume { get; set; } = 1f;
    }
}
