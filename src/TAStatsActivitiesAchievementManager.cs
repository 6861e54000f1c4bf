/*
 * Counts distinct activity names reported through AddActivity and updates TAACH_16 once the count
 * reaches _activityNumber. The list is saved as JSON under TAActivityList and reloaded in Start
 * once TAFileUtils has loaded. Awake keeps the first instance as the static singleton that
 * AchievementHandler calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Newtonsoft.Json;
using UnityEngine;

using _jalbeRen.TACoreUtils.FileUtils;

using _jalbeRen.TACoreUtils.Core;

using _jalbeRen.TACoreUtils.Achievements;
using static _jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase;

public class TAStatsActivitiesAchievementManager : MonoBehaviour
{
    public static TAStatsActivitiesAchievementManager instance;

    [SerializeField]
    private int _activityNumber = 2;

    void Awake() {
        if(instance == null){
            // Only the first instance is stored; later copies leave the static field unchanged.
            instance = this;
        }
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => TAFileUtils.Instance.IsLoaded());

        // Deserialize replaces the list rather than merging into it.
        Deserialize();
    }

    private List<string> _activitiesDone = new List<string>();

    public void AddActivity(string activityName)
    {
        //If it is the first time
        if (!_activitiesDone.Contains(activityName)) {

            _activitiesDone.Add(activityName);
            CheckAchievement();
        }
    }

    private void CheckAchievement()
    {
        var activitiesJson = JsonConvert.SerializeObject(_activitiesDone);
        TAFileUtils.Instance.SetString("TAActivityList", activitiesJson);

        // The test is >=, so every new distinct name after the threshold updates the stat again.
        // With the default of 2, both the second and the third distinct names do so.
        if (_activitiesDone.Count >= _activityNumber)
        {
            //BASED ON ID 16
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_16, 1);
        }
    }

    private void Deserialize()
    {
        var deserializeString = TAFileUtils.Instance.GetString("TAActivityList", "");
        if(deserializeString != ""){
            _activitiesDone = JsonConvert.DeserializeObject<List<string>>(deserializeString);
        }
    }
}
