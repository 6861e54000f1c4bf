/*
 * Adds the scene named in _standardDependency as a dependency of the assigned UI scene root when
 * this component wakes, after the base wake logic has run.
 */
using PRIBEVAN;
using PRIBEVAN.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AddNextLevelDependency : ManagedBehaviour
{
    [SerializeField, Scene]
    private string _standardDependency;

    [SerializeField, Scene]
    private string _schoolDependency;

    [SerializeField]
    private Lantaro.MyChild.UISceneRoot _uiSceneRoot;

    protected override void OnAwake()
    {
        base.OnAwake();
        _uiSceneRoot.AddSceneDependency(_standardDependency);
    }
}
