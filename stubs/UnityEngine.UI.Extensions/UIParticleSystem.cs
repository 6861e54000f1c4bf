// Stands in for Unity UI Extensions' UIParticleSystem (with the game's added colour override); the particles are not drawn.
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    public class UIParticleSystem : MaskableGraphic
    {
        /// <summary>The game's AbstractParticleColors asset that recolours the particles (held as its engine base type).</summary>
        public ScriptableObject overrideColors;
    }
}
