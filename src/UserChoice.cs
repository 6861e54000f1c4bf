/*
 * Exposes the slider and question label of one user choice as read-only properties.
 */
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild;
using TMPro;

public class UserChoice : MonoBehaviour
{
    [SerializeField]
    private Slider _slider;
    [SerializeField]
    private TextMeshProUGUI _question;

    public Slider Slider{
        get { return _slider; }}

    public TextMeshProUGUI Question { get { return _question; } }

    /// <summary>
    /// Unity calls this in the editor on adding or resetting the component; it picks the first
    /// child Slider and TextMeshPro label.
    /// </summary>
    private void Reset()
    {
        _slider = GetComponentInChildren<Slider>();
        _question = GetComponentInChildren<TextMeshProUGUI>();
    }
}
