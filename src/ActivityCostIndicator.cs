using PRIBEVAN;
using DialogueModel;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;

/// <seealso cref="ManagedBehaviour" />
public class ActivityCostIndicator : ManagedBehaviour
{
    [Activity]
    public string ActivityName;
    private Clock _clock;

    /// <summary>
    ///     Called when the script is started.
    /// </summary>
    protected override void OnStart()
    {
        // Pulse start and stop have empty bodies, so callers get no visible effect from them.
        base.OnStart();
    }

    public void StartPulse()
    {
    }

    public void StopPulse()
    {
    }
}
