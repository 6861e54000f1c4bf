using System.Collections;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Lantaro.MyChild
{
    /// <summary>
    /// A root of UI found by its object's name, whose scenes load additively beside it: the
    /// dependencies added before its start load then, later ones when waited for.
    /// </summary>
    public class UISceneRoot : ManagedBehaviour
    {
        [SerializeField, Scene]
        private List<string> _sceneDependencies = new List<string>();

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
            Game.RegisterByName(this);
        }

        protected override void OnStart()
        {
            base.OnStart();
            StartCoroutine(WaitFOrLoadDependencies());
        }

        public void AddSceneDependency(string scene)
        {
            if (!_sceneDependencies.Contains(scene))
            {
                _sceneDependencies.Add(scene);
            }
        }

        public void ResetDependencies()
        {
            _sceneDependencies.Clear();
        }

        /// <summary>
        /// Loads the dependencies not yet loaded, one after another.
        /// </summary>
        public IEnumerator WaitFOrLoadDependencies()
        {
            foreach (var scene in _sceneDependencies.ToArray())
            {
                if (!SceneService.IsSceneLoaded(scene))
                {
                    yield return SceneService.LoadScene(scene, null, LoadSceneMode.Additive);
                }
            }
        }
    }
}
