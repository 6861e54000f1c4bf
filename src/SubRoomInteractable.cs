using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class SubRoomNodeConection
{
    public SubRoomDirection direction;
    public SubRoomInteractable node;
}

/// <summary>
/// Graph node: each direction link points to a neighbour; with duplicate directions the first
/// interactable one wins.
/// </summary>
public partial class SubRoomInteractable : MonoBehaviour
{
    public List<SubRoomNodeConection> nodeSubRoomConections { get { return _nodeSubRoomConections; } }
    [SerializeField]
    private List<SubRoomNodeConection> _nodeSubRoomConections = new List<SubRoomNodeConection>();
    [SerializeField]
    private Transform _glow;
    [SerializeField]
    private UnityEvent _onInteraction;
    [SerializeField]
    private UnityEvent _onEnabled;
    [SerializeField]
    private UnityEvent _onDisabled;
}
