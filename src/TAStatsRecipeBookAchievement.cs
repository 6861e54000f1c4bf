/*
 * Records distinct recipe names, saves them as JSON under TARecipeList and updates TAACH_19 once
 * the count reaches _recipeNumber. It uses the same pattern as the activity manager: a
 * first-instance singleton set in Awake and a saved list reloaded after TAFileUtils has loaded.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

using _jalbeRen.TACoreUtils.Core;

using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.FileUtils;
using static _jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase;

public class TAStatsRecipeBookAchievement : MonoBehaviour
{
    public static TAStatsRecipeBookAchievement instance;

    /// <summary>
    /// There is no initializer, so the value is 0 unless it is set in the inspector. With 0, the
    /// first recipe already meets the threshold.
    /// </summary>
    [SerializeField]
    private int _recipeNumber;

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

    private List<string> _recipesCooked = new List<string>();

    /// <summary>
    /// Null names and names already recorded are ignored, so each recipe counts once.
    /// </summary>
    public void AddRecipe(String recipeName)
    {
        //If it is the first time
        if (recipeName != null && !_recipesCooked.Contains(recipeName)) {
            _recipesCooked.Add(recipeName);
            CheckAchievement();
        }
    }

    private void CheckAchievement()
    {
        var recipesJson = JsonConvert.SerializeObject(_recipesCooked);
        TAFileUtils.Instance.SetString("TARecipeList", recipesJson);

        if (_recipesCooked.Count >= _recipeNumber)
        {
            //BASED ON ID 19
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_19, 1);
        }
    }

    private void Deserialize()
    {
        var deserializeString = TAFileUtils.Instance.GetString("TARecipeList", "");
        if(deserializeString != ""){
            // The saved list replaces the in-memory one as a whole.
            _recipesCooked = JsonConvert.DeserializeObject<List<string>>(deserializeString);
        }
    }
}
