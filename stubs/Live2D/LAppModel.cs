// Stands in for the Live2D sample's LAppModel (as the game extended it): keeps the model file, its parameters, expression and current motion; motions end after their time. Art and motion files are not here, so nothing is drawn.
using System.Collections.Generic;
using live2d;
using UnityEngine;

public class LAppModel
{
    const int PriorityForce = 3;
    /// <summary>How long a motion plays: the motion files, which hold the real lengths, are not here.</summary>
    const float MotionSeconds = 2f;

    internal static readonly Dictionary<MonoBehaviour, LAppModel> ByOwner = new Dictionary<MonoBehaviour, LAppModel>();

    /// <summary>The motion group played while idle instead of the default one; empty for the default.</summary>
    public static string OverrideIdle = "";

    readonly List<string> _motions = new List<string>(), _expressions = new List<string>();
    Live2DModelUnity _live2DModel;
    float _motionTimeLeft;
    int _motionPriority;

    public LAppModel(MonoBehaviour owner, Camera camera) => ByOwner[owner] = this;

    /// <summary>Parameter values set by the game, kept over the motions.</summary>
    public Dictionary<string, float> Params { get; } = new Dictionary<string, float>();

    /// <summary>The motion playing (not the idle one) and any waiting after it.</summary>
    public Queue<string> motionQueue { get; } = new Queue<string>();

    public string ModelFile { get; private set; }
    public string Expression { get; private set; }
    public string Motion => motionQueue.Count > 0 ? motionQueue.Peek() : OverrideIdle.Length > 0 ? OverrideIdle : "IDLE";
    public bool HairPhysics { get; private set; }

    public List<string> GetExpressions => new List<string>(_expressions);
    public List<string> GetMotions => new List<string>(_motions);

    public void LoadFromStreamingAssets(string dir, string filename) => SwitchMoc(dir, filename);

    /// <summary>Loads another model file; its texture slots start empty.</summary>
    public void SwitchMoc(string dir, string filename)
    {
        ModelFile = dir + filename;
        _live2DModel = new Live2DModelUnity();
    }

    public Live2DModelUnity GetLive2DModelUnity() => _live2DModel;

    public void UpdateParam(string paramId, float value) => Params[paramId] = value;

    public void RemoveParam(string paramId) => Params.Remove(paramId);

    public void SetHairPhysics(bool enabled) => HairPhysics = enabled;

    public void SetExpression(string name)
    {
        Expression = name;
        if (!_expressions.Contains(name)) _expressions.Add(name);
    }

    /// <summary>Picks one of the expressions the model has shown.</summary>
    public void SetRandomExpression()
    {
        if (_expressions.Count > 0) SetExpression(_expressions[Random.Range(0, _expressions.Count)]);
    }

    /// <summary>
    /// Starts a motion of the group in place of the one playing; below the forced priority (3) a
    /// motion is refused while one of the same or a higher priority plays.
    /// </summary>
    public void StartMotion(string group, int no, int priority)
    {
        if (priority < PriorityForce && motionQueue.Count > 0 && priority <= _motionPriority) return;
        motionQueue.Clear();
        motionQueue.Enqueue(group);
        _motionPriority = priority;
        _motionTimeLeft = MotionSeconds;
        if (!_motions.Contains(group)) _motions.Add(group);
    }

    public void StartRandomMotion(string group, int priority) => StartMotion(group, 0, priority);

    /// <summary>Advances the motion playing; when its time is over the next one starts, or the model goes back to idle.</summary>
    public void Update()
    {
        if (motionQueue.Count == 0) return;
        _motionTimeLeft -= Time.deltaTime;
        if (_motionTimeLeft > 0) return;
        motionQueue.Dequeue();
        _motionTimeLeft = MotionSeconds;
    }

    public void Draw() { }

    public void DrawHitArea() { }
}
