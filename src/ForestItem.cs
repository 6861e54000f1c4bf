/*
 * Handles one selectable entry under a ForestItems manager. It finds its own Button, reports
 * availability by whether that Button exists, and shows or hides its activity button together with
 * its start listener. On GetItem it clicks the Button and asks the manager to advance, so
 * GetButtons must have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForestItem : MonoBehaviour
{
    [SerializeField]
    private Button _itemButton;

    [SerializeField]
    private GameObject _activityButton;

    [SerializeField]
    private BasicStartActivity _basicStartActivity;

    private bool _availability = false;

    private ForestItems _manager;


    public void GetButtons(ForestItems manager)
    {
        if(_itemButton != null)
        {
            _itemButton = null;
        }

        _itemButton = gameObject.GetComponentInChildren<Button>();
        _manager = manager;
    }

    public bool CheckAvailability()
    {
        // Unity's overloaded null check also treats a destroyed Button as missing, so such an item
        // reads as unavailable.
        if(_itemButton != null)
        {
            return true;
        }

        return false;
    }

    public void ShowButton()
    {
        _activityButton.SetActive(true);
        _basicStartActivity.ActivateListener();
    }

    public void HideButton()
    {
        _activityButton.SetActive(false);
        _basicStartActivity.DeactivateListener();
    }

    public void GetItem()
    {
        _itemButton.onClick.Invoke();
        _manager.GetNextItem();
    }
}
