using PRIBEVAN;
using RTLTMPro;
using Lantaro.MyChild.School;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Attached to the SchoolSignInPanel script, this allows the user to select their school, group within that school, and username.
/// </summary>
public class SchoolRegister : ManagedBehaviour
{
    /// <summary>
    /// Set before any listener is added, so a later call from OnStart or LoadAllGroups cannot
    /// register the network and dropdown listeners a second time.
    /// </summary>
    private bool _hasInitialized;

    public UnityEvent OnSuperGroupsAcquired;

    public UnityEvent OnGroupsAcquired;

    [SerializeField] private TMP_Dropdown _superGroupDropdown;

    [SerializeField] private TMP_Dropdown _groupDropdown;

    [SerializeField] private TMP_InputField _usernameInput;

    [SerializeField] private Button _continueButton;

    private List<ApiGroupResponse> _cachedGroupResponces;

    private List<ApiSuperGroupResponse> _cachedSuperGroupResponces;

    protected override void OnAwake()
    {
        base.OnAwake();

        _cachedGroupResponces = new List<ApiGroupResponse>();
        _cachedSuperGroupResponces = new List<ApiSuperGroupResponse>();
    }

    protected override void OnStart()
    {
        base.OnStart();

        if (!_hasInitialized)
        {
            Initialize();
        }
    }

    /// <summary>
    /// Called by OnStart. Adds listeners for the dropdown and the network service results. Should only run once.
    /// </summary>
    private void Initialize()
    {
        // Set first so that the second entry point (OnStart or LoadAllGroups) skips this method
        // and no listener is added twice.
        _hasInitialized = true;
        
        _superGroupDropdown.options.Clear();
        _superGroupDropdown.onValueChanged.AddListener(OnSuperGroupDropdownAssigned);

        _groupDropdown.options.Clear();

        if (SchoolNetworkService.Instance.GetCachedUsername() != null) _usernameInput.text = SchoolNetworkService.Instance.GetCachedUsername();

        SchoolNetworkService.Instance.OnSuperGroupSuccess.AddListener(OnSuperGroupSuccess);

        SchoolNetworkService.Instance.OnGroupSuccess.AddListener(OnGroupSuccess);
    }

    private void OnSuperGroupDropdownAssigned(int optionIndex)
    {
        var targetSuperGroupOption = _superGroupDropdown.options[optionIndex];

        // Supergroups are matched by display name, so names must be unique; First throws if the
        // option text has no matching cached entry.
        var targetSuperGroup = _cachedSuperGroupResponces.First(t => t.name == targetSuperGroupOption.text);

        // The groups come nested in the chosen supergroup, so the group dropdown is refilled
        // through the same handler as a network group result.
        OnGroupSuccess(targetSuperGroup.groups);
    }

    public void LoadAllGroups()
    {
        if (!_hasInitialized)
        {
            Initialize();
        }
        SchoolNetworkService.Instance.RequestSupergroups(true);
    }

    private void Update()
    {
        // Re-evaluated every frame. Continue stays disabled until both lists hold entries and the
        // typed username passes HasValidUserName.
        _continueButton.interactable = _cachedSuperGroupResponces.Count > 0 && _cachedGroupResponces.Count > 0 && SchoolNetworkService.HasValidUserName(_usernameInput.text);
    }

    /// <summary>
    /// Stores the option fields as ids and names via SchoolNetworkService.
    /// </summary>
    public void StoreUserOptions()
    {
        // Ids are recovered by matching option text against the cached names; the first entry with
        // that name wins.
        var superGroupOption = _superGroupDropdown.options[_superGroupDropdown.value];

        int superGroupId = _cachedSuperGroupResponces.FirstOrDefault(t => superGroupOption.text == t.name).id;

        string superGroupName = superGroupOption.text;

        var groupOption = _groupDropdown.options[_groupDropdown.value];

        int groupId = _cachedGroupResponces.FirstOrDefault(t => groupOption.text == t.name).id;
        
        string groupName = groupOption.text;

        string userName = _usernameInput.text;

        SchoolNetworkService.Instance.StoreUserOptions(superGroupId, superGroupName, groupId, groupName, userName);
    }

    /// <summary>
    /// Basic listener that adds the text of each supergroup to the supergroup TMP_Dropdown menu.
    /// </summary>
    private void OnSuperGroupSuccess(List<ApiSuperGroupResponse> superGroupResponses)
    {
        _cachedSuperGroupResponces = superGroupResponses;
        
        _superGroupDropdown.options.Clear();
        
        foreach (ApiSuperGroupResponse item in superGroupResponses)
        {
            _superGroupDropdown.options.Add(new TMP_Dropdown.OptionData(item.name));
        }
        
        // Setting value raises onValueChanged only when the index changes. If the selection stays
        // at 0, the explicit call below is what loads the groups.
        SetSuperGroupToPreviousValueOrDefault();

        OnSuperGroupDropdownAssigned(_superGroupDropdown.value);
    }

    /// <summary>
    /// Checks to see if setting has been store, sets value to default if not, or the previous user values.
    /// </summary>
    public void SetSuperGroupToPreviousValueOrDefault()
    {
        // Options were edited in place, so RefreshShownValue is needed or the caption keeps
        // showing stale text.
        _superGroupDropdown.value = 0;
        _superGroupDropdown.RefreshShownValue();

        int superGroupID = SchoolNetworkService.Instance.GetCachedSupergroup();

        // -1 means no supergroup was stored; the first option stays selected.
        if (superGroupID == -1) return;

        // A stored id that is missing from the fresh list also leaves the first option selected.
        if (!_cachedSuperGroupResponces.Any(t => t.id == superGroupID)) return;

        var targetSuperGroup = _cachedSuperGroupResponces.First(t => t.id == superGroupID);

        // No break, so if names repeat the last match is selected.
        for (int i = 0; i < _superGroupDropdown.options.Count; i++)
        {
            if (_superGroupDropdown.options[i].text == targetSuperGroup.name)
            {
                _superGroupDropdown.value = i;
                _superGroupDropdown.RefreshShownValue();
            }
        }
    }

    /// <summary>
    /// Removes the first option of the dropdown if its text is blank.
    /// </summary>
    public void RemoveFirstOptionIfBlank(TMP_Dropdown targetDropdown)
    {
        // Only index 0 is checked. The selected value is not adjusted after a removal.
        if (targetDropdown.options == null || targetDropdown.options.Count == 0) return;

        var firstOption = targetDropdown.options[0];

        if (string.IsNullOrEmpty(firstOption.text))
        {
            targetDropdown.options.Remove(firstOption);
        }
    }

    /// <summary>
    /// Basic listener that adds the text of each group to the group TMP_Dropdown menu.
    /// </summary>
    private void OnGroupSuccess(List<ApiGroupResponse> groupResponses)
    {
        _cachedGroupResponces = groupResponses;

        _groupDropdown.options.Clear();

        foreach (ApiGroupResponse item in groupResponses)
        {
            _groupDropdown.options.Add(new TMP_Dropdown.OptionData(item.name));
        }
        
        SetGroupToPreviousValueOrDefault();
    }

    /// <summary>
    /// Checks to see if group setting has been store, sets value to default if not, or the previous user values.
    /// </summary>
    public void SetGroupToPreviousValueOrDefault()
    {
        // Same pattern as the supergroup dropdown: reset to 0, then select the stored group only
        // if its id exists in the current list.
        _groupDropdown.value = 0;
        _groupDropdown.RefreshShownValue();

        int groupID = SchoolNetworkService.Instance.GetCachedGroup();

        if (groupID == -1) return;

        if (!_cachedGroupResponces.Any(t => t.id == groupID)) return;

        var targetGroup = _cachedGroupResponces.First(t => t.id == groupID);

        for (int i = 0; i < _groupDropdown.options.Count; i++)
        {
            if (_groupDropdown.options[i].text == targetGroup.name)
            {
                _groupDropdown.value = i;
                _groupDropdown.RefreshShownValue();
            }
        }
    }
}
