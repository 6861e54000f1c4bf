/*
 * Starts a new game by telling the SceneLoader to load with false, then resets a single stored
 * boolean to false through the TAFileUtils persistent singleton.
 */
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.FileUtils;
using UnityEngine;

public class NewGame : MonoBehaviour, IRun
{
    [SerializeField] private SceneLoader _loader;
    
    public void Run()
    {
        _loader.StartLoad(false);
        ResetAchievementsStats();
    }
    
    private void ResetAchievementsStats()
    {
        PersistentSingleton<TAFileUtils>.Instance.SetBool("TAWorkingNiveToFiveAchievement", false);
    }
}
