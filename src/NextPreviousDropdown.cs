/*
 * Steps a UI Dropdown forward or backward and wraps around at both ends.
 */
using UnityEngine;

public class NextPreviousDropdown : MonoBehaviour
{
    public UnityEngine.UI.Dropdown dropdown;

    public void NextDropdownOption()
    {
        // The last option wraps to the first. For example, with 3 options, value 2 becomes 0.
        if(dropdown.value+1==dropdown.options.Count)
        {
            dropdown.value = 0;
            return;
        }
        dropdown.value++;
    }
    public void PreviousDropdownOption()
    {
        if (dropdown.value == 0)
        {
            // Going back from the first option wraps to the last one. With 3 options, 0 becomes 2.
            dropdown.value = dropdown.options.Count-1;
            return;
        }
        dropdown.value--;
    }
}
