/*
 * One node in a graph of selectable spots in a sub-room. Each node is backed by the first assigned
 * of a navigation indicator, activity button, utility button or activity object, and that order
 * decides how it reports interactability, runs its action and gives its transform; directional
 * links let navigation hop to a neighbouring node, and the selected image marks the highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class SubRoomInteractable : MonoBehaviour
{
    [SerializeField] private NavigationIndicator _navigationIndicator;
    [SerializeField] private UtilityButton _utilityButton;
    [SerializeField] private Button _activityButton;

    [SerializeField] private GameObject _selectedImage;

    [SerializeField] private GameObject _activityObject;

    [SerializeField] private UnityEvent _activityAction;

    [SerializeField] private List<SubRoomNodeConection> _subRoomNodeConections = new List<SubRoomNodeConection>();


    public NavigationIndicator navigationIndicator { get { return _navigationIndicator; } }

    public UtilityButton utilityButton { get { return _utilityButton; } }


    public SubRoomInteractable GetNodeConnection(SubRoomDirection subRoomDirection)
    {
        // Returns the first link in the direction whose node is interactable, so a hidden
        // neighbour is skipped in favour of a later link in that direction; null if none
        // qualifies.
        for (int i = 0; i < _subRoomNodeConections.Count; i++)
        {
            if (_subRoomNodeConections[i].direction == subRoomDirection)
            {
                if (_subRoomNodeConections[i].node.CheckInteractable())
                {
                    return _subRoomNodeConections[i].node;
                }
            }
        }

        return null;
    }

    public bool CheckInteractable()
    {
        if (_navigationIndicator != null)
        {
            return _navigationIndicator.CanInteract();
        }
        else if (_activityButton != null)
        {
            return _activityButton.gameObject.activeInHierarchy;
        }
        else if (_utilityButton != null)
        {
            return _utilityButton.gameObject.activeInHierarchy;
        }
        else if (_activityObject != null)
        {
            return _activityObject.activeInHierarchy;
        }
        // With none of the four backings assigned the node can never be selected.
        return false;
    }

    public void DoAction()
    {
        if (_navigationIndicator != null)
        {
            _navigationIndicator.navigationButton.Run();
        }
        else if (_activityButton != null)
        {
            _activityButton.onClick.Invoke();
        }
        else if (_utilityButton != null)
        {
            _utilityButton.onClick.Invoke();
        }
        else
        {
            // Reached when only the activity object or nothing is assigned; the object itself is
            // not used here.
            _activityAction.Invoke();
        }

        // The highlight is cleared after every action.
        SetActiveAsset(false);
    }

    public Transform GetTransform()
    {
        if (_navigationIndicator != null)
        {
            return _navigationIndicator.transform;
        }
        else if (_activityButton != null)
        {
            return _activityButton.transform;
        }
        else if (_utilityButton != null)
        {
            return _utilityButton.transform;
        }
        else
        {
            // At least one backing must be assigned, as a null _activityObject here fails.
            return _activityObject.transform;
        }
    }

    public void SetActiveAsset(bool active)
    {
        if (_selectedImage != null)
        {
            _selectedImage.SetActive(active);
        }
    }
}
