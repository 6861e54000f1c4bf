/*
 * Waits until the save data reports that it has loaded, then sends a single increment to TAACH_28
 * each time this component starts.
 */
using System.Collections;
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.FileUtils;
using PRIBEVAN.Localization;
using Rewired;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.SceneManagement;

using _jalbeRen.TACoreUtils.Achievements;
using static _jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase;
using UnityEngine.UI;
using CanvasGroup = UnityEngine.CanvasGroup;



public class AchievementTest : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitUntil(() => TAFileUtils.Instance.IsLoaded());

        TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_28, 1);
    }
}
