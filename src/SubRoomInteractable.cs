using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public enum SubRoomDirection
{
    Up,
    Down,
    Left,
    Right
}

[System.Serializable]
public class SubRoomNodeConection
{
    public SubRoomDirection direction;
    public SubRoomInteractable node;
}

/// <summary>
/// Graph node: each direction link points to a neighbour; with duplicate directions the first one
/// wins.
/// </summary>
public class SubRoomInteractable : MonoBehaviour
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

    public SubRoomInteractable GetNodeConnection(SubRoomDirection subRoomDirection)
    {
        for(int i = 0; i < _nodeSubRoomConections.Count; i++)
        {
            if(_nodeSubRoomConections[i].direction == subRoomDirection)
            {
                return _nodeSubRoomConections[i].node;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts as selectable only while active in the hierarchy, so hidden parents exclude it.
    /// </summary>
    public bool CheckInteractable()
    {
        return gameObject.activeInHierarchy;
    }

    public void SetActiveAsset(bool middleAsset)
    {
        _glow.gameObject.SetActive(middleAsset);

        if (middleAsset)
        {
            _onEnabled?.Invoke();
        }
        else
        {
            _onDisabled?.Invoke();
        }
    }
    public void DoAction()
    {
        _onInteraction?.Invoke();
    }
}
