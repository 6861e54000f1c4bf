using System.Collections;
using Lantaro.MyChild;
using PRIBEVAN.Events;
using UnityEngine;

namespace PRIBEVAN
{
    /// <summary>
    /// Holds the session's load state: IsLoaded once the game-loaded pulse has gone out,
    /// FinishedPulse once the loader has pulsed every property after it. Closing a session runs
    /// the reset hooks around the unloading of the session's scenes. Outside a game the shipped
    /// rules are loaded, for the menus and boot steps that read them (languages, chapters).
    /// </summary>
    public class ServiceManager : Singleton<ServiceManager>
    {
        /// <summary>
        /// Set by the loader once the loaded game has pulsed all its properties; a set pulse
        /// blocks further loads until the session closes.
        /// </summary>
        public bool FinishedPulse { get; set; }

        /// <summary>
        /// True from the game-loaded pulse until the session closes.
        /// </summary>
        public new bool IsLoaded { get; internal set; }

        protected override void OnAwake()
        {
            base.OnAwake();
            LoadShippedRules();
        }

        /// <summary>
        /// PreGameReset on every managed behaviour (active or not), then the session's scenes are
        /// unloaded, then PostGameReset on every managed behaviour left, a frame later, and the
        /// shipped rules again.
        /// </summary>
        internal IEnumerator CloseSession()
        {
            foreach (var behaviour in FindObjectsOfType<ManagedBehaviour>(true))
            {
                behaviour.GameReset(false);
            }

            FinishedPulse = false;
            IsLoaded = false;

            yield return SceneService.UnloadSessionScenes();
            yield return null;

            foreach (var behaviour in FindObjectsOfType<ManagedBehaviour>(true))
            {
                behaviour.GameReset(true);
            }
            LoadShippedRules();
        }

        /// <summary>
        /// The shipped rules and properties that a game's reset clears, in the game loader's order
        /// (the game's rules read the properties); a game loads its own over them.
        /// </summary>
        private static void LoadShippedRules()
        {
            FrameworkRules.Instance.LoadAllRules();
            GlobalProperties.Instance.LoadAllRules();
            MyChildRules.Instance.LoadAllRules();
        }
    }
}
