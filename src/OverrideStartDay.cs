/*
 * Sets a start day on the SceneLoader through SetBuildStartDate, using OverrideValue (default 30),
 * and can also start the load right away.
 */
using Lantaro.MyChild;
using UnityEngine;

public class OverrideStartDay : MonoBehaviour
{
    [SerializeField] private SceneLoader _loader;
    
    public int OverrideValue = 30;
    
    public void SetOverrideDayValue()
    {
        _loader.SetBuildStartDate(OverrideValue);
    }

    public void SetOverrideDayValueAndStartGame()
    {
        _loader.SetBuildStartDate(OverrideValue);
        _loader.StartLoad(false);
    }

}
