/*
 * Holds one feedback question's slider together with its question and bound labels, exposed
 * read-only for code that fills them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FeedbackQuestion : MonoBehaviour
{	
    [SerializeField]
    private Slider _slider;

    [Header("Data")]
    [SerializeField]
    private TextMeshProUGUI _question;

    [SerializeField]
    private TextMeshProUGUI _lowerBound;
    
    [SerializeField]
    private TextMeshProUGUI _upperBound;

    public Slider Slider
    {
        get
        {
            return _slider;
        }
    }
    
    public TextMeshProUGUI Question
    {
        get
        {
            return _question;
        }
    }
    public TextMeshProUGUI LowerBound
    {
        get
        {
            return _lowerBound;
        }
    }
    public TextMeshProUGUI UpperBound
    {
        get
        {
            return _upperBound;
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, filling the slider
    /// from the first Slider on this object or its children.
    /// </summary>
    private void Reset()
    {
        _slider = GetComponentInChildren<Slider>();
    }

    
}
