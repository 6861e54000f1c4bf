/*
 * Counts the days each hair style has been worn and awards TAACH_11 once three styles have each
 * reached ten days. SetHairStyle records the current style and gives it a counter. AddDayToHair
 * then adds a day to that style and runs the check. Counts are saved as JSON name/value pairs
 * under TAHairStyleList and reloaded once TAFileUtils has loaded. Once the award is made, the
 * TAHairStylistAchievement flag stops any further checks and saves.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using UnityEngine;

using _jalbeRen.TACoreUtils.Core;

using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.FileUtils;
using static _jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase;

public class TAStatsHairStylistAchievement : MonoBehaviour
{
    public static TAStatsHairStylistAchievement instance;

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

    private Dictionary<String, int> _hairStyleDays = new Dictionary<string, int>();

    private List<HairStyleSerialize> _hairStyleSerializeList = new List<HairStyleSerialize>();  

    private HairStyleItem _currentHairStyle;


    public void SetHairStyle(HairStyleItem hairStyleItem)
    {
        _currentHairStyle = hairStyleItem;
        // Counters are keyed by Name, so choosing a style again keeps the days it already has.
        if (!_hairStyleDays.ContainsKey(_currentHairStyle.Name)) {
            _hairStyleDays.Add(_currentHairStyle.Name, 0);
        }
    }

    public void AddDayToHair()
    {
        // Until SetHairStyle has been called, days are not counted.
        if (_currentHairStyle != null) {
            _hairStyleDays[_currentHairStyle.Name] += 1;
            CheckAchievement();
        }
    }

    private void CheckAchievement()
    {
        // Because this return comes before the save below, counts stop being written once the
        // award has been made.
        if (TAFileUtils.Instance.GetBool("TAHairStylistAchievement", false)) {
            return;
        }

        int stylesWornTenDays = 0;
        // The list is rebuilt from the dictionary on each check so that the saved JSON matches the
        // current counts.
        _hairStyleSerializeList.Clear();
        foreach (var styleDays in _hairStyleDays) {
            var serializeObject = new HairStyleSerialize();
            serializeObject.name = styleDays.Key;
            serializeObject.value = styleDays.Value;
            _hairStyleSerializeList.Add(serializeObject);
        
            if (styleDays.Value >= 10) {
                stylesWornTenDays += 1;
            }
        }

        var hairStyleJson = JsonConvert.SerializeObject(_hairStyleSerializeList);
        TAFileUtils.Instance.SetString("TAHairStyleList", hairStyleJson);
        // For example, counts of 10, 12 and 10 give three styles and make the award, while 10, 10
        // and 9 give only two.
        if (stylesWornTenDays >= 3) {
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_11, 1);
            TAFileUtils.Instance.SetBool("TAHairStylistAchievement",true);
        }
    }

    private void Deserialize()
    {
        var deserializeString = TAFileUtils.Instance.GetString("TAHairStyleList", "");
        if(deserializeString != ""){
            _hairStyleSerializeList = JsonConvert.DeserializeObject<List<HairStyleSerialize>>(deserializeString);

            for (int i = 0; i < _hairStyleSerializeList.Count; i++)
            {
                // Only names that are missing are added, so a count gathered this session before
                // loading finished takes priority over the saved value.
                if (!_hairStyleDays.ContainsKey(_hairStyleSerializeList[i].name))
                {
                    _hairStyleDays.Add(_hairStyleSerializeList[i].name, _hairStyleSerializeList[i].value);
                }
            }

        }
    }

    /// <summary>
    /// Public fields let Json.NET write and read each name/value pair.
    /// </summary>
    [Serializable]
    public class HairStyleSerialize
    {
        public string name;
        public int value;
    }

}
