/*
 * Runs the splash sequence. After a one-second pause it starts loading the save data and waits for
 * that to finish. If TAChapterAchievement is missing or negative, it sets it to 1 and saves. After
 * one more second it initializes the stats manager and loads the Bootup scene.
 */
using System.Collections;
using System.Collections.Generic;
using _jalbeRen.TACoreUtils.FileUtils;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

using _jalbeRen.TACoreUtils.Core;

using _jalbeRen.TACoreUtils.Achievements;
using static _jalbeRen.TACoreUtils.Achievements.TAStatsManagerBase;

public class TASplashSceneController : MonoBehaviour
{
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);

        TAFileUtils.Instance.Load();
        
        yield return new WaitUntil(() => TAFileUtils.Instance.IsLoaded());

        // The default of -1 makes a missing key fall into this branch as well.
        if (TAFileUtils.Instance.GetInt("TAChapterAchievement", -1) < 0) {
            TAFileUtils.Instance.SetInt("TAChapterAchievement", 1);
            TAFileUtils.Instance.Save();
        }

        yield return new WaitForSeconds(1f);
        TAStatsManagerBase.Instance.OnInitialize();
        SceneManager.LoadScene("Bootup");
    }
}
