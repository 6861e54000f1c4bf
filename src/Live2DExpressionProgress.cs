/*
 * Drives a Live2D model's parameters from a 0–1 progress value, using keyframes read from a text
 * asset. OnStart parses the asset into one list of frame values per PARAM_ line and pads shorter
 * lists to a common length. Each SetProgress overload stores the percentage and calls
 * UpdateProgress, which maps it to a frame index and pushes that frame's value for each parameter
 * to the model.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using PRIBEVAN;

public class Live2DExpressionProgress : AbstractPanel, IProgressController
{
    public TextAsset expression;
    public int index = 0;

    [Range(0,1)]
    [SerializeField]
    private float _currentPercentage;
    [SerializeField]
    private int _startFrame;
    [SerializeField]
    private int _maxFrame;
    
    private int prevIndex = -1;
    
    
    private List<MotionKeyframeData> expressionData;

    protected override void OnReset()
    {
        _currentPercentage = 0;
    }

    [ContextMenu("RunCalculation")]
    public void UpdateProgress()
    {
        if (Singleton<Live2DManager>.Instance == null || Singleton<Live2DManager>.Instance.Live2DController == null)
            return;

        var model = Singleton<Live2DManager>.Instance.Live2DController.GetModel();
        if (model == null) return;

        
        // The frame index counts from 0 over the span _maxFrame - _startFrame; for example, 0.5
        // with start 10 and max 30 gives 0.5 * 20 = 10.
        index = Mathf.RoundToInt(_currentPercentage * (_maxFrame - _startFrame));
        if(prevIndex != index)
        {    
            prevIndex = index;
        }
        
        // expressionData is only built in Initialize, so this loop needs OnStart to have run
        // first. Parameters with too few frames for the index are skipped.
        for (int i = 0; i < expressionData.Count; i++)
        {
            if(expressionData[i].frameData.Count > index)
            {
                model.UpdateParam(expressionData[i].paramName, expressionData[i].frameData[index]);
            }
        }
    }

    protected override void OnStart()
    {
        Initialize();
        base.OnStart();
    }
    
    private void Initialize()
    {
        var matches = new List<string>();
        foreach (var line in expression.text.Split('\n'))
        {
            if (line.StartsWith("PARAM_"))
            {
                matches.Add(line);
            }
        }
        
        expressionData = new List<MotionKeyframeData>();
        var longestPathCount = 0;
        
        
        
        foreach (var match in matches)
        {
            
            var pathValues = match.Split('=');
            // A line needs exactly one '=' to give a name and a comma-separated value list; any
            // other line is skipped.
            if(pathValues.Length == 2)
            {
            
                var newEntry = new MotionKeyframeData();
                newEntry.paramName = pathValues[0];
                var motionValues = pathValues[1].Split(',');
                // float.Parse throws on any value it cannot read in the current culture, which
                // stops initialisation.
                var float_Motion = Array.ConvertAll(motionValues, float.Parse);
                longestPathCount = Mathf.Max(longestPathCount, motionValues.Length);
                newEntry.frameData = float_Motion.ToList();
                expressionData.Add(newEntry);
            }
        }
        
        foreach (var expressionValue in expressionData )
        {
            var frameCount = expressionValue.frameData.Count;
            // Pads with the last value, so each parameter keeps its final value for later frames;
            // for example, 3 frames [0, 0.5, 1] against a longest of 5 become [0, 0.5, 1, 1, 1].
            if (frameCount < longestPathCount)
            {
                expressionValue.frameData.AddRange(Enumerable.Repeat(expressionValue.frameData[frameCount-1], longestPathCount-frameCount));
            }
        }
    }

    public float GetProgress() {
        return _currentPercentage;
    }
    
    public void SetProgress(float value)
    {
        _currentPercentage = value;
        UpdateProgress();
    }
    
    public void SetProgress(GameProperty floatProperty)
    {
        _currentPercentage = floatProperty.Get<float>();
        UpdateProgress();
    }

    public void SetProgress(IProgressController progression) {
        _currentPercentage = progression.GetProgress();
        UpdateProgress();
    }

    public class MotionKeyframeData
    {
        public string paramName;
        public List<float> frameData;
    }
}
