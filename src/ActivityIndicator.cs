using DG.Tweening;
using PRIBEVAN;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;
using Activity = Lantaro.MyChild.Model.Activity;
using Navigation = Lantaro.MyChild.Navigation;
using NavigationActivity = Lantaro.MyChild.Model.NavigationActivity;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class ActivityIndicator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
