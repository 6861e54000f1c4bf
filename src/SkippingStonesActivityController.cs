using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;

/// <summary>
/// The stone skipping at the lake: a finished throw counts as the activity.
/// </summary>
public class SkippingStonesActivityController : ManagedBehaviour
{
    [SerializeField]
    private string _activity = "StoneSkipping";

    /// <summary>
    /// Called by the throw animation when the stone has stopped skipping.
    /// </summary>
    public void OnThrowEnded()
    {
        ActivityService.Instance.RunActivity(_activity);
    }
}
