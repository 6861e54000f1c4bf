using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>The frame loop the game's scripts rely on: message order, coroutine waits, scenes, Instantiate.</summary>
    [Collection("Engine")]
    public class EngineLoopTests
    {
        static readonly List<string> Log = new();

        class Probe : MonoBehaviour
        {
            public Probe Other;
            void Awake() => Log.Add("Awake");
            void OnEnable() => Log.Add("OnEnable");
            IEnumerator Start()
            {
                Log.Add("Start");
                yield return new WaitForSeconds(1f);
                Log.Add("waited " + Time.time.ToString("0.0"));
                yield return Inner();
                yield return StartCoroutine(Inner());
                yield return new WaitUntil(() => Time.frameCount >= 100);
                Log.Add("until " + Time.frameCount);
            }
            IEnumerator Inner() { yield return null; Log.Add("inner"); }
            void Update() { if (Time.frameCount == 1) Log.Add("Update"); }
            void LateUpdate() { if (Time.frameCount == 1) Log.Add("LateUpdate"); }
            void OnDisable() => Log.Add("OnDisable");
            void OnDestroy() => Log.Add("OnDestroy");
        }

        public EngineLoopTests() { EngineLoop.Reset(); Log.Clear(); }

        [Fact]
        public void MessagesAndCoroutinesRunInTheEnginesOrder()
        {
            var go = new GameObject("probe");
            go.AddComponent<Probe>();
            Assert.Equal(new[] { "Awake", "OnEnable" }, Log);
            EngineLoop.Step(0.5f);
            Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "LateUpdate" }, Log);
            Assert.True(EngineLoop.RunUntilIdle(100f, 0.5f));
            Assert.Equal(new[] { "waited 1.5", "inner", "inner", "until 100" }, Log.GetRange(5, 4));
            Object.Destroy(go);
            Assert.True(go);
            EngineLoop.Step();
            Assert.False(go);
            Assert.Equal(new[] { "OnDisable", "OnDestroy" }, Log.GetRange(9, 2));
        }

        [Fact]
        public void SingleSceneLoadKeepsOnlyDontDestroyOnLoadObjects()
        {
            GameObject made = null;
            SceneManager.RegisterSceneBuilder("Menu", s => made = new GameObject("menu", typeof(Probe)));
            var kept = new GameObject("kept");
            Object.DontDestroyOnLoad(kept);
            var dropped = new GameObject("dropped");
            SceneManager.LoadScene("Menu");
            EngineLoop.Step();
            Assert.True(kept);
            Assert.False(dropped);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.Equal(new[] { made }, SceneManager.GetActiveScene().GetRootGameObjects());
            Assert.Equal("Awake", Log[0]);
        }

        [Fact]
        public void InstantiateCopiesTheTreeAndPointsInnerReferencesAtTheCopy()
        {
            var root = new GameObject("card");
            var child = new GameObject("face");
            child.transform.SetParent(root.transform);
            var a = root.AddComponent<Probe>();
            a.Other = child.AddComponent<Probe>();
            var copy = Object.Instantiate(root);
            var ca = copy.GetComponent<Probe>();
            Assert.Equal("card(Clone)", copy.name);
            Assert.Same(copy.transform.Find("face").GetComponent<Probe>(), ca.Other);
            Assert.NotSame(a.Other, ca.Other);
        }
    }
}
