// Stands in for Rewired's Player: actions read by name. No device is read: a host or a test feeds the actions with SetButton and SetAxis.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        readonly HashSet<string> _held = new HashSet<string>();
        readonly Dictionary<string, int> _downFrame = new Dictionary<string, int>();
        readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        internal Player() { }

        /// <summary>True during the one frame after the action went down.</summary>
        public bool GetButtonDown(string actionName) => _downFrame.TryGetValue(actionName, out int f) && f == Time.frameCount;

        public float GetAxis(string actionName) => _axes.TryGetValue(actionName, out float v) ? v : 0f;

        /// <summary>Presses or releases an action's button; a press counts as down in the next frame, even if released before it.</summary>
        public void SetButton(string actionName, bool pressed)
        {
            if (pressed && _held.Add(actionName)) _downFrame[actionName] = Time.frameCount + 1;
            else if (!pressed) _held.Remove(actionName);
        }

        /// <summary>Holds an action's axis at a value (-1 to 1) until set again.</summary>
        public void SetAxis(string actionName, float value) => _axes[actionName] = Mathf.Clamp(value, -1f, 1f);
    }
}
