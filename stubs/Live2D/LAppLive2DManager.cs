// Stands in for the Live2D sample's LAppLive2DManager: the models shown, and motions and expressions sent to all of them.
using System.Collections.Generic;
using UnityEngine;

public class LAppLive2DManager
{
    static LAppLive2DManager _instance;

    public static LAppLive2DManager Instance => _instance ?? (_instance = new LAppLive2DManager());

    /// <summary>The owners (model proxies) of the models shown.</summary>
    public List<MonoBehaviour> GetModels { get; } = new List<MonoBehaviour>();

    public bool TouchMode2D { get; private set; }

    public void AddModel(MonoBehaviour proxy)
    {
        if (!GetModels.Contains(proxy)) GetModels.Add(proxy);
    }

    public void RemoveModel(MonoBehaviour proxy)
    {
        GetModels.Remove(proxy);
        LAppModel.ByOwner.Remove(proxy);
    }

    public void StartMotion(string group, int no, int priority) => ForEach(m => m.StartMotion(group, no, priority));

    public void StartRandomMotion(string group, int priority) => ForEach(m => m.StartRandomMotion(group, priority));

    public void SetExpression(string name) => ForEach(m => m.SetExpression(name));

    public void SetTouchMode2D(bool enabled) => TouchMode2D = enabled;

    /// <summary>The models follow a touch only on screen, which is not drawn here.</summary>
    public void TouchesBegan(Vector3 position) { }

    public void TouchesMoved(Vector3 position) { }

    public void TouchesEnded(Vector3 position) { }

    /// <summary>Each proxy here has one model: there is no other to change to.</summary>
    public void ChangeModel() { }

    void ForEach(System.Action<LAppModel> action)
    {
        foreach (var proxy in GetModels.ToArray())
            if (LAppModel.ByOwner.TryGetValue(proxy, out var model)) action(model);
    }
}
