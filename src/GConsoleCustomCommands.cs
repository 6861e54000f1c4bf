/*
 * Registers debug console commands once the game has loaded, each bound to a handler that takes
 * the raw argument string and returns a message string. Handlers act on shared singletons
 * (GameTimeService, ActivityService, DialogueService, Dialogue, Live2DManager) and on
 * GlobalProperties keys. Most report a text result, and several return an empty string on success.
 * The suggestion lists passed after "Help" come from game rules, an enum and the Live2D mapping
 * dictionaries.
 */
using System;
using System.Linq;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class GConsoleCustomCommands : PRIBEVAN.ManagedBehaviour
{
    #region Unity Functions

    /// <summary>
    /// The suggestion arrays are built once here, so rules or dictionary entries added after load
    /// are not offered.
    /// </summary>
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        // Suggestions are the Day numbers of every IDayConfig rule, turned into strings.
        GConsole.AddCommand("changeday", "Change day to another", ChangeDay, "Help",
                            GameRules<MyChildRules>.Instance.GetValues<IDayConfig>().Select(t => t.Day.ToString()).ToArray());

        GConsole.AddCommand("inventory", "get inventory stuff", GetInventory, "Help", GameRules<MyChildRules>.Instance.GetKeys<GameInventory>());

        GConsole.AddCommand("listmandatory", "List mandatory activities", ListMandatory);

        GConsole.AddCommand("major", "Set Major period", SetMajor, "Help", Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)));

        GConsole.AddCommand("clearcurrentmandatory", "Clear current mandatory activity", ClearCurrentMandatory);

        GConsole.AddCommand("clearAllMandatory", "Clear current mandatory activity", ClearAllMandatory);

        GConsole.AddCommand("logDialogue", "Clear current mandatory activity", s => DialogueService.Instance.GetDebugPosition());

        GConsole.AddCommand("motion", "Play motion", PlayMotion, "Help", Live2DDictionaryMapping.Live2DMotionDictionary.Keys.ToArray());

        GConsole.AddCommand("param", "Change live2d parameter", SetLive2DParam, "Help", Live2DDictionaryMapping.Live2DParameterDictionary.Keys.ToArray());

        GConsole.AddCommand("page", "Spawn page", SpawnPage, "Help", GameRules<MyChildRules>.Instance.GetKeys<PageRule>());

        GConsole.AddCommand("eval", "Run evaluator", Evaluator, "Help", DialogueService.Instance.Settings.EvaluatorSettings.Keys);

        GConsole.AddCommand("nextday", "Change to next day", NextDay);

        GConsole.AddCommand("previousday", "Change to next day", PreviousDay);

        GConsole.AddCommand("canceldialogue", "Cancel ongoing dialogue", CancelDialogue);

        // These two names match the only values ChangeChild accepts.
        GConsole.AddCommand("child", "Change to child", ChangeChild, "Help", "Klaus", "Karin");
    }

    /// <summary>
    /// With no current mandatory activities, only the header text is returned.
    /// </summary>
    private string ListMandatory(string s1)
    {
        var builder = "Current mandatory tasks : ";

        foreach(ActivityService.MandatoryActivity activity in ActivityService.Instance.CurrentMandatoryActivities)
        {
            builder += "\t" + activity.fullName + "\n";
        }

        return builder;
    }

    /// <summary>
    /// The check is case-sensitive, so "klaus" is rejected. A valid name is only stored in the
    /// "ChosenCharacter" global property.
    /// </summary>
    private string ChangeChild(string s1)
    {
        var charName = s1;

        if(charName != "Klaus" && charName != "Karin")
        {
            return $"\"{charName}\" is invalid child name";
        }

        GlobalProperties.Set("ChosenCharacter", charName);

        return "Changing child to " + charName;
    }

    private string NextDay(string s1)
    {
        // The next day is applied without looking it up among the IDayConfig rules.
        var nextDay = GameTimeService.Instance.GetNextDay();

        GameTimeService.Instance.UpdateDate(nextDay);

        return "Changing to day " + nextDay;
    }

    private string PreviousDay(string s1)
    {
        var prevDay = GameTimeService.Instance.GetPreviousDay();

        // Refuses to move when no IDayConfig has the previous day, for example when already on the
        // earliest configured day.
        if(GameRules<MyChildRules>.Get<IDayConfig>().All(t => t.Day != prevDay))
        {
            return "Can't go further back";
        }

        GameTimeService.Instance.UpdateDate(prevDay);

        return "Changing to day " + prevDay;
    }

    /// <summary>
    /// Returns an empty string in every case. ForceStop runs before OnChatComplete is invoked with
    /// "Canceled".
    /// </summary>
    private string CancelDialogue(string s1)
    {
        if(!Dialogue.Instance.IsRunning)
            return "";

        Dialogue.Instance.ForceStop();

        Dialogue.Instance.OnChatComplete.Invoke("Canceled");

        return "";
    }

    private string Evaluator(string s)
    {
        // The first space-separated token names the evaluator and the rest become its arguments.
        // For example, "hasItem key 2" gives the name "hasItem" and the args ["key", "2"].
        string[] splittedParams = s.Split(' ');

        var evaluatorName = splittedParams[0];
        var text = string.Empty;
        var args = splittedParams.Skip(1).ToArray();
        var evaluator = DialogueService.Instance.Settings.EvaluatorSettings.GetEvaluator(evaluatorName);
        if(evaluator == null)
        {
            return "Couldn't find evaluator by name " + evaluatorName;
        }
        else
        {
            // The evaluator always receives an empty text, and its result is returned through
            // ToString.
            return evaluator.Evaluate(text, args).ToString();
        }
    }

    private string SpawnPage(string s)
    {
        var page = Game.Find<BookPageSpawner>();
        if(page == null)
        {
            return "Unable to find BookPageSpawner";
        }

        // The whole argument string is passed on as the page key.
        page.SpawnPage(s);

        return "";
    }

    private string SetLive2DParam(string s)
    {
        // Requires exactly "name value", such as "ParamAngleX 15.5". A doubled space yields an
        // empty token, so the length check fails.
        string[] splittedParams = s.Split(' ');

        if(splittedParams.Length != 2)
            return "Invalid length of parameters, wanted 2";

        var paramName = splittedParams[0];
        float value;
        if(!float.TryParse(splittedParams[1], out value))
            return "Can't parse " + splittedParams[1] + " to float";

        if(!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsKey(paramName))
            return "Invalid param name";

        // The console name is mapped through Live2DParameterDictionary to the model's own
        // parameter identifier.
        Live2DManager.Instance.Live2DController.GetModel().UpdateParam(Live2DDictionaryMapping.Live2DParameterDictionary[paramName], value);

        return "";
    }

    private string PlayMotion(string s)
    {
        // The argument is stored without checking it against the motion dictionary.
        GlobalProperties.Set("Motion", s);
        return "";
    }

    private string ClearAllMandatory(string s)
    {
        ActivityService.Instance.ClearMandatoryActivities();

        return "";
    }

    private string ClearCurrentMandatory(string s)
    {
        ActivityService.Instance.ClearCurrentMandatoryActivity();

        return "";
    }

    private string SetMajor(string param)
    {
        PRIBEVAN.GameTime.TimeOfDayPeriod parsed;

        // Parsing ignores case, so "morning"-style input works. A numeric string also parses, as
        // Enum.TryParse accepts numbers.
        if(Enum.TryParse(param, true, out parsed))
        {
            GameTimeService.Instance.UpdatePeriod(parsed, 1);

            return "Changed to period " + parsed;
        }

        return $"Unable to parse \"{param}\" to TimeOfDayPeriod";
    }

    private string GetInventory(string param)
    {
        // Contains is checked first so that Get is only called for an existing key.
        if(!GameRules<MyChildRules>.Contains<GameInventory>(param))
            return "Found no inventory : " + param;

        var inventory = GameRules<MyChildRules>.Get<GameInventory>(param, false);

        string s = $"Items in inventory : {inventory.Name}";

        // The pad width is the longest item name length. With a width of 6, "Key" prints as
        // "Key...".
        var maxPadding = inventory.Items.FindMax(x => x.Name.Length);
        foreach(var items in inventory._itemCount)
        {
            s += $"\t{items.Key.PadRight(maxPadding, '.')} - {items.Value}\n";
        }

        return s;
    }

    private string ChangeDay(string param)
    {
        int day = -1;

        if(!int.TryParse(param, out day))
            return "Unable to parse " + param + " to integer";

        // Any DirectStartSetupMacros of the target day run before the date changes.
        var dayToSwitchTo = GameRules<MyChildRules>.Get<IDayConfig>().FirstOrDefault(t => t.Day == day);
        if(dayToSwitchTo != null)
        {
            foreach(var directStartSetupMacro in dayToSwitchTo.DirectStartSetupMacros)
            {
                ActivityService.Instance.FoundAndRunMacro(directStartSetupMacro);
            }

            GameTimeService.Instance.UpdateDate(dayToSwitchTo.Day);

            return "Changing to day " + dayToSwitchTo.Day;
        }
        else
        {
            // The closest day is the one with the smallest absolute difference. For configured
            // days 1, 2 and 5 and input 4, it reports 5.
            return $"Can't find dayconfig with day value {day}, closest day is {GameRules<MyChildRules>.Get<IDayConfig>().OrderBy(t => Mathf.Abs(day - t.Day)).First().Day}";
        }
    }

    private void Update()
    {

    }
    #endregion
}
