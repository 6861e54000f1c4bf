/*
 * Turns game events into achievement stat updates through TAStatsManagerBase. The events are
 * activities being run, items being added to the named inventories, and dialogue nodes being
 * visited. Listeners are attached only in OnGameLoaded, so nothing is counted before a game is
 * loaded. Some achievements depend on each other through bool flags saved with TAFileUtils. Fox,
 * Doll and WoodBoat each set a flag, and together the three unlock TAACH_13. Running OvertimeWork
 * sets TAWorkingNiveToFiveAchievement, and while that flag is set, reaching Story_Day_336@end does
 * not update TAACH_28.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using static Lantaro.MyChild.Restrictions;
using TMPro;
using UnityEngine;
using Activity = Lantaro.MyChild.Model.Activity;
using Time = Lantaro.MyChild.Restrictions.Time;

using _jalbeRen.TACoreUtils.Core;

using _jalbeRen.TACoreUtils.FileUtils;

using _jalbeRen.TACoreUtils.Achievements;

public class AchievementHandler : ManagedBehaviour {
    protected override void OnGameLoaded()
    {
        // The base handling runs first; listeners are then registered once per game load.
        base.OnGameLoaded();
        RegisterListeners();
    }

    private void RegisterListeners()
    {
        // Register for any activity ran.
        ActivityService.Instance.Register(OnActivityRan);

        // Each inventory is looked up by its name in the list below, and the same item handler is
        // attached to every one of them.
        foreach (var inventory in InventoriesToListen)
        {
            GameRules<MyChildRules>.Get<GameInventory>(inventory, false).RegisterItemAdded(OnWantedInventoriesUpdated);
        }

        // One listener serves every homework node; OnDialogueNodeVisited filters by name.
        DialogueService.Instance.RegisterForVisited(OnDialogueNodeVisited);
    }

    /// <summary>
    /// Entries take the form "story@node" and are compared as exact strings. Only Story_Day_336@end
    /// leads to a stat update; the other entries are only logged.
    /// </summary>
    private static List<string> HomeworkDialogueEvents = new List<string>
    {
        "Story_Day_034@homework1_correct",
        "Story_Day_034@homework2_correct",
        "Story_Day_034@homework3_correct",
        "Story_Day_055@right1",
        "Story_Day_055@right2",
        "Story_Day_055@right3",
        "Story_Day_055@study5",
        "Story_Day_145@homework3",
        "Story_Day_145@homework6",
        "Story_Day_145@homework7",
        "Story_Day_220@right1",
        "Story_Day_220@right2",
        "Story_Day_220@right3",
        "Story_Day_336@end"
    };

    private void OnDialogueNodeVisited(string eventName)
    {
        // Node names that are not in the list are ignored without being logged.
        if (HomeworkDialogueEvents.Contains(eventName))
        {
            Debug.Log("AchievementHandler : Homework dialogue " + eventName +" was just visited");

            // TAACH_28 is updated only if the TAWorkingNiveToFiveAchievement flag, which
            // OnActivityRan sets for OvertimeWork, is still false.
            if (eventName == "Story_Day_336@end" || eventName == "end")
            {
                //BASED ON ID 28
                if(!TAFileUtils.Instance.GetBool("TAWorkingNiveToFiveAchievement", false))
                    TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_28, 1);
            }
        }
    }

    private static List<string> InventoriesToListen = new List<string>
    {
        "BillsInventory",
        "DocumentsInventory",
        "DrawingsInventory",
        "FavoriteImages",
        "LebensbornDocuments",
        "LockRoomInventory",
        "PicturesInventory",
        "PlayerInventory",
    };

    /// <summary>
    /// The checks below are separate ifs rather than else-ifs, so a single item can update several
    /// stats. For example, adding Doll updates TAACH_12 and also sets TADollAchievement.
    /// </summary>
    private void OnWantedInventoriesUpdated(GameItem gameitem)
    {
        Debug.Log("AchievementHandler : GameItem " + gameitem.Name +" added to inventory");

        string itemName = gameitem.Name;
        //BASED ON ID 10
        if (itemName == "Flag")
        {
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_10,1);
        }
        //BASED ON ID 9
        if (itemName == "Scarf")
        {
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_9 , 1);
        }
        //BASED ON ID 8
        if (itemName == "Fox")
        {
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_8,1);
            TAFileUtils.Instance.SetBool("TAFoxAchievement", true);
        }
        //BASED ON ID 33
        if (itemName == "FoxImage")
        {
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_33,1);
        }
        if (itemName == "Doll" || itemName == "WoodBoat")
        {
            //BASED ON ID 12
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_12,1);
        }
        if (itemName == "Doll")
        {
            TAFileUtils.Instance.SetBool("TADollAchievement", true);
        }
        if (itemName == "WoodBoat")
        {
            TAFileUtils.Instance.SetBool("TAWoodBoatAchievement", true);
        }
        //BASED ON ID 17
        if(gameitem.ItemType == ItemType.FindableDrawing)
        {
            // This check uses the item type rather than its name, so any findable drawing counts
            // whatever it is called.
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_17,1);
        }

        //BASED ON ID 25
        if (gameitem.Name == "Glasses"){
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_25,1);
        }

        //BASED ON ID 13
        if (TAFileUtils.Instance.GetBool("TAFoxAchievement",false) && TAFileUtils.Instance.GetBool("TAWoodBoatAchievement", false) && TAFileUtils.Instance.GetBool("TADollAchievement", false)){
            // This check runs after the flag writes above, so picking up the last of Fox, Doll and
            // WoodBoat completes it within the same call. Because it runs on every later item
            // addition too, the update is made again each time.
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_13,1);
        }
    }

    /// <summary>
    /// Each label is checked on its own, so an activity carrying both Play and
    /// ActivitiesAchievement feeds both stats.
    /// </summary>
    private void OnActivityRan(Activity activity)
    {
        Debug.Log("AchievementHandler : Activity " + activity.Name + " just executed");

        for (int i = 0; i < activity.LabelList.Count; i++)
        {
            Debug.Log("LABEL : " + activity.LabelList[i]);
            // String.Equals is an ordinal comparison, so it is case-sensitive: "play" does not
            // match.
            if (System.String.Equals(activity.LabelList[i], "Play"))
            {
                //BASED ON ID 15
                TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_15,1);
            }

            if (System.String.Equals(activity.LabelList[i], "ActivitiesAchievement"))
            {
                // The manager ignores activity names it has already recorded, so repeating an
                // activity does not move it toward TAACH_16.
                TAStatsActivitiesAchievementManager.instance.AddActivity(activity.Name);
            }
        }
        if ("OvertimeWork".Equals(activity.Name)){
            //BASED ON ID 27
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_27,1);
            // Setting this flag means that reaching Story_Day_336@end later will no longer update
            // TAACH_28.
            TAFileUtils.Instance.SetBool("TAWorkingNiveToFiveAchievement", true);
        }
        // Getting into bed counts only when Time.NoMinorUnitsLeft() is also true at that moment.
        if ("GetInBed".Equals(activity.Name) && Time.NoMinorUnitsLeft()){
            //BASED ON ID 30
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_30,1);
        }
        if ("ReadStory".Equals(activity.Name)){
            TAStatsManagerBase.Instance.UpdateStat(Achievements.TAACH_29,1);
        }
    }
}
