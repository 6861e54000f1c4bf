// Stands in for the community UnityThread helper: actions queued from any thread run on the engine's thread in the next Update.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityThread : MonoBehaviour
{
    static readonly List<Action> _queue = new List<Action>();

    /// <summary>Made before the first scene loads (the engine runs this initializer), kept across scenes.</summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void Create()
    {
        var go = new GameObject("MainThreadExecuter");
        DontDestroyOnLoad(go);
        go.AddComponent<UnityThread>();
    }

    public static void executeInUpdate(Action action)
    {
        lock (_queue) _queue.Add(action);
    }

    void Update()
    {
        Action[] actions;
        lock (_queue)
        {
            actions = _queue.ToArray();
            _queue.Clear();
        }
        foreach (var action in actions) action();
    }
}
