/*
 * Keeps a stats panel across scene loads and toggles it on and off. Its text is refreshed from
 * GetStatsProgress only when the panel is opened, so it does not update while left open.
 */
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.Core;
using PRIBEVAN;
using Rewired;
using Lantaro.MyChild;
using TMPro;
using UnityEngine;
using static _jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase;

public class AchievementTracker : MonoBehaviour
{
    
    public GameObject statView;
    
    /// <summary>
    /// Mirrors whether statView is visible; it starts false to match Awake hiding the panel.
    /// </summary>
    private bool active;

    public TAStatsManagerBase tAStatsManagerBase;

    public TextMeshProUGUI statText;

    void Awake()
    {
        statView.SetActive(false);
        DontDestroyOnLoad(gameObject);
    }

    public void ShowStats(){
        if(active){
           statView.SetActive(false);
           active =false;
        }
        else{
        statView.SetActive(true);
           active =true;
            GenerateStats();
        }
    }

    public void GenerateStats(){
        statText.text = tAStatsManagerBase.GetStatsProgress();
    }

}
