/*
 * Records distinct questions per in-game day, saves them as JSON under TAQuestionList and updates
 * TAACH_31 once _questionsNumber entries exist. Awake keeps the first instance as a static
 * singleton, and Start reloads the saved list after TAFileUtils has loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using PRIBEVAN;
using Newtonsoft.Json;
using UnityEngine;

using _jalbeRen.TACoreUtils.Core;

using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.FileUtils;
using static _jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase;

public class TAStatsTopOfTheClassAchievement : MonoBehaviour
{
    public static TAStatsTopOfTheClassAchievement instance;

    [SerializeField]
    private int _questionsNumber = 9;

    void Awake() {
        if(instance == null){
            instance = this;
        }
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => TAFileUtils.Instance.IsLoaded());

        Deserialize();
    }

    private List<string> _questionsList = new List<string>();

    /// <summary>
    /// The stored key is the question text with the current Day value appended. For example, "Q" on
    /// day 5 becomes "Q5", so the same question counts again on a different day.
    /// </summary>
    public void AddQuestion(string question)
    {
        //If it is the first time
        question += AbstractGameProperties<GlobalProperties>.Get<int>("Day",0).ToString();
        if (question != null && !_questionsList.Contains(question))
        {
            _questionsList.Add(question);
            CheckAchievement();
        }
    }

    private void CheckAchievement()
    {
        var questionsJson = JsonConvert.SerializeObject(_questionsList);
        TAFileUtils.Instance.SetString("TAQuestionList", questionsJson);

        // The test is >=, so with the default of 9, the ninth and every later new entry each
        // update the stat.
        if (_questionsList.Count >= _questionsNumber)
        {
            //BASED ON ID 31
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_31, 1);
        }
    }

    private void Deserialize()
    {
        var deserializeString = TAFileUtils.Instance.GetString("TAQuestionList", "");
        if(deserializeString != ""){
            // The saved list replaces the in-memory one, without merging.
            _questionsList = JsonConvert.DeserializeObject<List<string>>(deserializeString);
        }
    }
}
