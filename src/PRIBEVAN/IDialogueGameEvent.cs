using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// A game event that runs a dialogue file (a Resources path) from its Sequence node.
    /// </summary>
    public interface IDialogueGameEvent : IGameEvent
    {
        string File { get; }

        string Sequence { get; }

        /// <summary>
        /// Seconds to wait before the dialogue starts.
        /// </summary>
        int DialogueDelay { get; }

        TextAsset Text { get; }
    }
}
