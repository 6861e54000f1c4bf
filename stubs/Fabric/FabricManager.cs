// Stands in for the Fabric audio middleware's manager object: finds its components by name.
using System.Linq;
using UnityEngine;

namespace Fabric
{
    public class FabricManager : MonoBehaviour
    {
        public static FabricManager Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>The component on the child object of that name, or null.</summary>
        public Component GetComponentByName(string name)
        {
            return GetComponentsInChildren<Component>(true).FirstOrDefault(c => c.name == name);
        }
    }
}
