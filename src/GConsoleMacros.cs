/*
 * Registers the game's developer console commands once the game has loaded, and offers a ForceLoad
 * command to trigger that registration early. Before loading, only ForceLoad exists; OnGameLoaded
 * removes it and adds every other command in one pass, guarded by _hasLoaded so the pass runs at
 * most once. Most commands put the command word in front of the console argument and split on
 * whitespace, then hand the array to a macro handler, so the handler finds the macro name at index
 * 0 and its parameters after it. A few commands do their own work instead: property lookup,
 * property and navigation subscriptions, queued dialogue macros and animal spawning.
 */
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Localisation;
using static Lantaro.MyChild.Macro;
using _jalbeRen.TACoreUtils.Achievements;
using Debug = UnityEngine.Debug;

public class GConsoleMacros : ManagedBehaviour
{
    /// <summary>
    /// Set by the first OnGameLoaded call. It makes command registration one-shot, and it stops
    /// OnStart from offering ForceLoad once loading has already happened.
    /// </summary>
    private bool _hasLoaded;

    protected override void OnStart()
    {
        // If the game finished loading before Start ran, the commands are already registered and
        // ForceLoad would do nothing, so it is not added.
        if(_hasLoaded) return;
        GConsole.AddCommand("ForceLoad", "Forces load of GConsole Macros", ForceLoad);
    }

    private string ForceLoad(string s)
    {
        // Runs the same registration as a real game load. The console argument is ignored.
        OnGameLoaded();
        return "Forced loading";
    }

    protected override void OnGameLoaded()
    {
        if (_hasLoaded)
        {
            return;
        }
        // The flag is set before any registration, so a later real load after ForceLoad, or a
        // second ForceLoad, returns at the guard above.
        _hasLoaded = true;
        base.OnGameLoaded();
        // ForceLoad has served its purpose once the commands exist, so it is taken off the
        // console.
        GConsole.RemoveCommand("ForceLoad");
        // Commands that take a name get the matching key list as their last argument: global
        // property keys, audio events, game item, event or navigation keys.
        GConsole.AddCommand("get", "Get value of game property", GetPropertyValue, "Usage: get [name of game property]\nExample \"get ChildAwayState\" outputs current state of ChildAwayState", GlobalProperties.GetKeys());
        GConsole.AddCommand("add", "buff/activity/item/promise/gameproperty", MacroAdd, "Help");
        GConsole.AddCommand("play", "play audio", MacroPlay, "Help", Audio.AudioManager.Controller.GetAudioEvents());
        GConsole.AddCommand("fade", "fade audio", MacroFade, "Help", Audio.AudioManager.Controller.GetAudioEvents());
        GConsole.AddCommand("stop", "stop audio", MacroStop, "Help", Audio.AudioManager.Controller.GetAudioEvents());
        GConsole.AddCommand("remove", "buff/activity/item", MacroRemove, "Help");
        GConsole.AddCommand("set", "decription", MacroSet, "Help", GlobalProperties.GetKeys());
        GConsole.AddCommand("forceset", "decription", MacroForceSet, "Help", GlobalProperties.GetKeys());
        GConsole.AddCommand("spawn", "decription", MacroSpawn, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Instance.GetKeys<Lantaro.MyChild.Model.GameItem>());
        GConsole.AddCommand("despawn", "decription", MacroDeSpawn, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Instance.GetKeys<Lantaro.MyChild.Model.GameItem>());
        GConsole.AddCommand("fire", "decription", MacroFire, "Help", GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
        GConsole.AddCommand("fireASAP", "decription", MacroFireASAP, "Help", GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
        GConsole.AddCommand("lock", "decription", MacroLock, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Instance.GetKeys<Lantaro.MyChild.INavigation>());
        GConsole.AddCommand("unlock", "decription", MacroUnlock, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Instance.GetKeys<Lantaro.MyChild.INavigation>());
        GConsole.AddCommand("goto", "decription", MacroGoTo, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Instance.GetKeys<Lantaro.MyChild.INavigation>());
        GConsole.AddCommand("show", "decription", MacroShow, "Help");
        GConsole.AddCommand("SpawnAnimal", "decription", MacroSpawnAnimal, "Help");
        GConsole.AddCommand("hide", "decription", MacroHide, "Help");
        GConsole.AddCommand("toggle", "decription", MacroToggle, "Help");
        GConsole.AddCommand("break", "Breaks breakable gameitem", MacroBreak, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Instance.GetKeys<Lantaro.MyChild.Model.GameItem>());
        // Only game items that implement IEquippableItem are listed for equip and unequip,
        // identified by their Name.
        GConsole.AddCommand("equip", "Equips equippable gameitem", MacroEquip, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Get<Lantaro.MyChild.Model.GameItem>().Where(t => t is Lantaro.MyChild.Model.IEquippableItem).Select(t => t.Name).ToArray());
        GConsole.AddCommand("unequip", "Equips equippable gameitem", MacroUnequip, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Get<Lantaro.MyChild.Model.GameItem>().Where(t => t is Lantaro.MyChild.Model.IEquippableItem).Select(t => t.Name).ToArray());
        GConsole.AddCommand("changeclothes", "Changes into clothes gameitem", MacroChangeClothes, "Help", GameRules<Lantaro.MyChild.MyChildRules>.Instance.GetKeys<Lantaro.MyChild.Model.GameItem>());
        GConsole.AddCommand("paramDirectly", "Change live2D parameter by raw name", MacroSetLive2DParamDirectly, "Help", Live2DDictionaryMapping.Live2DParameterDictionary.Values.ToArray());
        GConsole.AddCommand("prompt", "Prompt dialogue", MacroPromptDialogue, "Help", Partner.ConstantsLoader<Lantaro.MyChild.Prompts>.Values.ToArray());
        GConsole.AddCommand("queue", "Queue panel", MacroQueue, "Help");
        // The subscribe list joins property keys with navigation names, matching the two branches
        // that SubscribeToProperty accepts.
        GConsole.AddCommand("subscribe", "Subscribe to game property", SubscribeToProperty, "Help", GlobalProperties.GetKeys().Concat(GameRules<Lantaro.MyChild.MyChildRules>.GetAs<Lantaro.MyChild.INavigation, Lantaro.MyChild.Navigation>(true).Select(t => t.Name)).ToArray());
        GConsole.AddCommand("achievementUpdate", "description", AchievementUpdate, "Help", System.Enum.GetNames(typeof(Achievements)));
        GConsole.AddCommand("achievementSet", "description", AchievementSet, "Help", System.Enum.GetNames(typeof(Achievements)));
    }

    private string AchievementUpdate(string param)
    {
        // The argument array starts with the command word. For example, "achievementUpdate X 5" is
        // passed as ["achievementUpdate", "X", "5"].
        Achievement.UpdateStat($"achievementUpdate {param}".Split());
        return "";
    }

    private string AchievementSet(string param)
    {
        Achievement.UpdateStat($"achievementSet {param}".Split());
        return "";
    }

    private string MacroQueue(string param)
    {
        DialogueMacroSettings settings = Singleton<DialogueService>.Instance.Settings.MacroSettings;
        // Unlike the other macros, no prefix is added here, so the first word typed is the macro
        // name. For example, "show Menu" gives ["show", "Menu"], the executor is looked up by
        // "show" and receives the whole array.
        string[] split = param.Split(' ');
        MacroExecutor executor = settings.GetMacroExecutor<MacroExecutor>(split[0]);
        if (executor == null)
        {
            return "Invalid macro";
        }
        // The coroutine runs on the GameManager singleton, so its lifetime depends on that object
        // rather than on this component.
        Singleton<Lantaro.MyChild.GameManager>.Instance.StartCoroutine(executor.Execute(split));
        return "";
    }

    private string SubscribeToProperty(string s)
    {
        // Global properties are checked first, so a name that is both a property and a navigation
        // subscribes only to the property.
        if (GlobalProperties.Contains(s))
        {
            // The callback logs the property's name and new value each time it reports an update.
            GlobalProperties.Register(s, (prop) => { Debug.Log($"#Subscription# Property \"{prop.Name}\" has updated to {prop.Value}"); });
            return $"Registerted to {s}";
        }
        else if(GameRules<Lantaro.MyChild.MyChildRules>.Contains<Lantaro.MyChild.INavigation>(s))
        {
            Lantaro.MyChild.INavigation navigation = GameRules<Lantaro.MyChild.MyChildRules>.Get<Lantaro.MyChild.INavigation>(s);
            // For a grouped navigation, each member navigation is subscribed separately to lock,
            // unlock and property changes. The returned message names the group.
            if (navigation is Lantaro.MyChild.GroupedNavigation)
            {
                foreach (Lantaro.MyChild.Navigation n in (navigation as Lantaro.MyChild.GroupedNavigation).Navigations)
                {
                    n.RegisterOnLock(nav => { Debug.Log($"#Subscription# Navigation {nav.Name} has been locked"); });
                    n.RegisterOnUnlock(nav => { Debug.Log($"#Subscription# Navigation {nav.Name} has been unlocked"); });
                    // The navigation property is read as a bool and upper-cased, so the log ends
                    // in TRUE or FALSE.
                    n.NavigationProperty.Register(prop => { Debug.Log($"#Subscription# Navigation property{prop.Name} has been set to {prop.Get<bool>().ToString().ToUpper()}"); });
                }
                return $"Registered to group navigation {navigation.Name}";
            }
            else if(navigation is Lantaro.MyChild.Navigation)
            {
                Lantaro.MyChild.Navigation nav = (navigation as Lantaro.MyChild.Navigation);
                nav.RegisterOnLock(n => { Debug.Log($"#Subscription# Navigation {n.Name} has been locked"); });
                nav.RegisterOnUnlock(n => { Debug.Log($"#Subscription# Navigation {n.Name} has been unlocked"); });
                nav.NavigationProperty.Register(prop => { Debug.Log($"#Subscription# Navigation property{prop.Name} has been set to {prop.Get<bool>().ToString().ToUpper()}"); });
                return $"Registered to navigation {navigation.Name}";
            }
            // Reached when the rules hold an INavigation under this name that is neither a
            // GroupedNavigation nor a Navigation.
            return $"Unable to convert INavigation {s} to either Navigation or GroupedNavigation";
        }
        return $"Unable to register, found no property or navigation named {s}";
    }

    private string MacroAdd(string param)
    {
        // With the prefix, "buff Happy" becomes ["add", "buff", "Happy"], giving the handler the
        // same array a macro line would. Empty input still yields ["add", ""].
        MultiPurpose.Add($"add {param}".Split());
        return "";
    }

    private string MacroPlay(string param)
    {
        MultiPurpose.Play($"play {param}".Split());
        return "";
    }

    private string MacroStop(string param)
    {
        MultiPurpose.Stop($"stop {param}".Split());
        return "";
    }

    private string MacroFade(string param)
    {
        MultiPurpose.Fade($"fade {param}".Split());
        return "";
    }
    private string MacroRemove(string param)
    {
        MultiPurpose.Remove($"remove {param}".Split());
        return "";
    }

    private string MacroSet(string param)
    {
        MultiPurpose.Set($"set {param}".Split());
        return "";
    }

    private string MacroForceSet(string param)
    {
        // The array begins with "set", the same shape MacroSet builds, and it goes to ForceSet.
        MultiPurpose.ForceSet($"set {param}".Split());
        return "";
    }

    private string MacroSpawn(string param)
    {
        Spawn.SpawnItem($"spawn {param}".Split());
        return "";
    }

    private string MacroDeSpawn(string param)
    {
        Spawn.DespawnItem($"despawn {param}".Split());
        return "";
    }

    private string MacroFire(string param)
    {
        Event.Fire($"fire {param}".Split());
        return "";
    }

    private string MacroFireASAP(string param)
    {
        // The array begins with "fire", the same shape MacroFire builds, and it goes to FireASAP.
        Event.FireASAP($"fire {param}".Split());
        return "";
    }

    private string MacroLock(string param)
    {
        Navigation.Lock($"lock {param}".Split());
        return "";
    }

    private string MacroUnlock(string param)
    {
        Navigation.Unlock($"unlock {param}".Split());
        return "";
    }
    
    private string MacroGoTo(string param)
    {
        Navigation.GoTo($"goto {param}".Split());
        return "";
    }

    private string MacroShow(string param)
    {
        Panel.Show($"show {param}".Split());
        return "";
    }

    private string MacroSpawnAnimal(string param)
    {
        // The argument is ignored; one spawn attempt is made per call.
        Singleton<AnimalService>.Instance.TrySpawnAnimal();
        return "";
    }
    
    private string MacroHide(string param)
    {
        Panel.Hide($"hide {param}".Split());
        return "";
    }

    private string MacroToggle(string param)
    {
        Panel.Toggle($"toggle {param}".Split());
        return "";
    }

    private string MacroBreak(string param)
    {
        GameItemMacro.Break($"break {param}".Split());
        return "";
    }

    private string MacroEquip(string param)
    {
        GameItemMacro.Equip($"equip {param}".Split());
        return "";
    }

    private string MacroUnequip(string param)
    {
        // The array begins with "equip", the same shape MacroEquip builds, and it goes to Unequip.
        GameItemMacro.Unequip($"equip {param}".Split());
        return "";
    }

    private string MacroChangeClothes(string param)
    {
        GameItemMacro.ChangeClothes($"changeclothes {param}".Split());
        return "";
    }

    private string MacroSetLive2DParamDirectly(string param)
    {
        Live2D.ParamDirectly($"paramDirectly {param}".Split());
        return "";
    }

    private string MacroPromptDialogue(string param)
    {
        Event.Prompt($"prompt {param}".Split());
        return "";
    }

    private string GetPropertyValue(string param)
    {
        // Handles both null and empty input before any lookup.
        if (string.IsNullOrEmpty(param))
        {
            return "Need to provide a game property name";
        }

        // The match ignores case, so typing "childawaystate" resolves to the stored key
        // "ChildAwayState". FirstOrDefault gives null when nothing matches.
        string propertyName = GlobalProperties.GetKeys().FirstOrDefault(t => string.Equals(t, param, System.StringComparison.OrdinalIgnoreCase));
        if (propertyName != null && GlobalProperties.Contains(propertyName))
        {
            // The value is returned as its ToString text.
            return GlobalProperties.Instance[propertyName].Value.ToString();
        }
        return $"Unable to parse property {param} to name";
    }
}
