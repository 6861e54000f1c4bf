/*
 * Checks macro strings from game content before they run, and returns a yes or no with a readable
 * reason. IsValidMacro splits a macro on spaces and uses the first token to pick an entry from a
 * case-insensitive table, which is built on first use. It checks the token count against that
 * entry's inclusive range and then calls the entry's check routine, which looks the remaining
 * tokens up in GameRules, GlobalProperties and other registries. Failures write a message into the
 * caller's ref string, often with a closest-match suggestion. A separate cache, also built on
 * first use, maps activity labels to the activities that carry them.
 */
using PRIBEVAN;
using PRIBEVAN.Notifications;
using Lantaro.MyChild.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
// VALIDATES PARAMS USED IN MACROS
namespace Lantaro.MyChild.Utils
{
    public static class MacroValidator
    {
        static DialogueMacroSettings _macroSettings;
        /// <summary>
        /// Keyword-to-validator table. It stays null until LoadMacros runs, which happens on the
        /// first call to GetMacroKeywords or IsValidMacro.
        /// </summary>
        static Dictionary<string, MacroExecutorValidator> macroValidators;
        /// <summary>
        /// Check routines receive the whole token array, with the macro keyword still at index 0,
        /// so the first real argument is tokens[1]. The routines shown assign errorMessage only on
        /// failure paths, so on success the caller's previous value is left untouched.
        /// </summary>
        private delegate bool MacroValid(string[] tokens, ref string errorMessage);
        /// <summary>
        /// Builds a new table and replaces any earlier one. The counts passed to each validator are
        /// total token counts including the keyword. A single count means exactly that many tokens,
        /// and two counts give an inclusive range. For example, "add" allows 3 to 4 tokens, so both
        /// "add buff tired" and "add item cup bag" pass the length check. Dictionary.Add throws on
        /// a duplicate key, and with the ignore-case comparer two keys that differ only by case
        /// would also collide.
        /// </summary>
        static void LoadMacros()
        {
            // The ignore-case comparer lets mixed-case keys such as "fireASAP" and "paramDirectly"
            // match "fireasap" or "PARAMDIRECTLY" as typed by the user.
            macroValidators = new Dictionary<string, MacroExecutorValidator>(StringComparer.OrdinalIgnoreCase);
            macroValidators.Add("add",
                new MacroExecutorValidator(MultiPurpose.Add, 3, 4));
            macroValidators.Add("break",
                new MacroExecutorValidator(GameItemMacro.Break, 2));
            macroValidators.Add("despawn",
                new MacroExecutorValidator(Spawn.DespawnItem, 2, 2));
            macroValidators.Add("equip",
                new MacroExecutorValidator(GameItemMacro.Equip, 2));
            macroValidators.Add("fire",
                new MacroExecutorValidator(Event.Fire, 2));
            macroValidators.Add("fireASAP",
                new MacroExecutorValidator(Event.FireASAP, 2));
            macroValidators.Add("goto",
                new MacroExecutorValidator(Navigation.GoTo, 2));
            macroValidators.Add("lock",
                new MacroExecutorValidator(Navigation.Lock, 2));
            macroValidators.Add("major",
                new MacroExecutorValidator(MultiPurpose.Major, 2));
            macroValidators.Add("paramDirectly",
                new MacroExecutorValidator(Live2D.ParamDirectly, 3));
            macroValidators.Add("play",
                new MacroExecutorValidator(MultiPurpose.Play, 2, 3));
            macroValidators.Add("stop",
                new MacroExecutorValidator(MultiPurpose.Stop, 2, 3));
            macroValidators.Add("remove",
                new MacroExecutorValidator(MultiPurpose.Remove, 3, 4));
            macroValidators.Add("set",
                new MacroExecutorValidator(MultiPurpose.Set, 3));
            // Reached through "set" when IsValidMacro runs in dialogue mode, or when "set2" is
            // typed directly. Four to five tokens fit forms such as "set hunger = 5" or "set
            // hunger to 5".
            macroValidators.Add("set2",
                new MacroExecutorValidator(Dialogue.Set, 4, 5));
            macroValidators.Add("spawn",
                new MacroExecutorValidator(Spawn.SpawnItem, 3));
            macroValidators.Add("unequip",
                new MacroExecutorValidator(GameItemMacro.Unequip, 2));
            macroValidators.Add("unlock",
                new MacroExecutorValidator(Navigation.Unlock, 2));
            macroValidators.Add("unlockonly",
                new MacroExecutorValidator(Navigation.UnlockOnly, 2));
            macroValidators.Add("queue",
                new MacroExecutorValidator(Other.Queue, 3));
        }

        /// <summary>
        /// Builds the table on first use, then returns a new list of its keys. Changing the
        /// returned list does not affect the table.
        /// </summary>
        public static List<string> GetMacroKeywords()
        {
            if(macroValidators == null)
            {
                LoadMacros();
            }

            return macroValidators.Keys.ToList();
        }

        /// <summary>
        /// Pairs a check routine with inclusive minimum and maximum token counts. The counts
        /// include the keyword token.
        /// </summary>
        private struct MacroExecutorValidator
        {
            public readonly MacroValid Executor;

            public readonly int MinNumOfParams;
            public readonly int MaxNumOfParams;

            /// <summary>
            /// Single-count form: minimum and maximum are equal, so only an exact token count
            /// passes.
            /// </summary>
            public MacroExecutorValidator(MacroValid executor, int numOfParams)
            {
                MinNumOfParams = numOfParams;
                MaxNumOfParams = numOfParams;
                Executor = executor;
            }

            /// <summary>
            /// Range form: any token count from numOfParams through maxNumOfParams, both ends
            /// included, passes.
            /// </summary>
            public MacroExecutorValidator(MacroValid executor, int numOfParams, int maxNumOfParams)
            {
                MinNumOfParams = numOfParams;
                MaxNumOfParams = maxNumOfParams;
                Executor = executor;
            }

            /// <summary>
            /// Checks only the number of tokens, never their content. For example, "despawn a b"
            /// has 3 tokens against despawn's range of 2 to 2, so it fails here before the check
            /// routine runs.
            /// </summary>
            public bool IsVerified(string[] tokens)
            {
                if (tokens.Length < MinNumOfParams || tokens.Length > MaxNumOfParams)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Main entry point. It rejects blank input, splits on spaces, optionally maps a dialogue
        /// "set" to "set2", finds the validator, checks the token count, and then returns the check
        /// routine's own result. The isDialogue flag changes nothing except the "set" mapping.
        /// Every false return from this method writes a message. When the routine itself fails, any
        /// message comes from the routine.
        /// </summary>
        public static bool IsValidMacro(string macro, ref string errorMessage, bool isDialogue = false)
        {
            if(macroValidators == null)
            {
                LoadMacros();
            }
            
            // Starts as an empty array; the non-blank branch below replaces it.
            string[] tokens = new string[0];

            // If the string is nonempty, split it into pieces with space as delimiter
            if (!string.IsNullOrEmpty(macro) && macro.Trim().Length > 0)
            {
                // Split keeps empty entries, so repeated or leading spaces create empty tokens
                // that count toward the length. For example, "fire  Intro" becomes ["fire", "",
                // "Intro"] and fails fire's exact count of 2. " fire Intro" puts "" in tokens[0]
                // and ends as an unknown keyword.
                tokens = macro.Split(' ');
            }
            else
            {
                // Covers null, empty and whitespace-only input. The null check comes before Trim,
                // so Trim is never called on null. For null, the concatenation puts nothing
                // between the quotes.
                errorMessage = "Macro string was null... \"" + macro + "\"";
                return false;
            }

            // tokens[0] represents the first param in the macro
            if (tokens.Length != 0)
            {
                // Some parsing we use end-user to type "set" but parseroo does "set2"
                if (isDialogue && tokens[0].Equals("set", StringComparison.OrdinalIgnoreCase))
                {
                    // Rewrites the token in place. The table lookup then finds "set2", and
                    // Dialogue.Set sees "set2" as its first token. Error messages still quote the
                    // original macro text, which shows "set".
                    tokens[0] = "set2";
                }


                // Matches ignoring case because of the table's comparer. An unknown keyword falls
                // through to the generic parsing message at the end.
                if (macroValidators.ContainsKey(tokens[0]))
                {
                    MacroExecutorValidator validation = macroValidators[tokens[0]];

                    if (validation.IsVerified(tokens))
                    {
                        // The check routine's result is the final answer. If it fails, it is
                        // responsible for setting the message.
                        return validation.Executor(tokens, ref errorMessage);
                    }
                    else
                    {
                        // Reports the actual token count and the inclusive range. For despawn
                        // given 3 tokens, the message says it has 3 and expected 2 to 2.
                        errorMessage = "Invalid macro param length in \"" + macro + "\", which has " + tokens.Length + " and expected " + validation.MinNumOfParams + " ' to '" + validation.MaxNumOfParams + " params";
                        return false;
                    }
                }
            }

            // Reached when the first token is not a key in the table.
            errorMessage = "Problems parsing macro \"" + macro + "\"";
            return false;
        }

        /// <summary>
        /// Builds a suffix that is appended directly to an error message. It asks
        /// RuleUtil.FindClosestMatch and the local fuzzy matcher for suggestions. If both return
        /// the same string, one name is shown; otherwise both are joined with "OR". For example, it
        /// can produce " - Closest match is tired OR tiring".
        /// </summary>
        private static string GetClosestMatchMessage(string source, string[] options)
        {
            string closest1 = RuleUtil.FindClosestMatch(source, options);
            string closest2 = FindClosestMatchFuzzy(source, options);
            return closest1 == closest2 ? $" - Closest match is {closest1}" : $" - Closest match is {closest1} OR {closest2}";
        }

        /// <summary>
        /// Builds the label cache on first access. It returns the cached dictionary itself rather
        /// than a copy, so any change a caller makes is visible to every later reader, including
        /// IsLabel.
        /// </summary>
        public static Dictionary<string, List<Activity>> CachedLabelActivityPairings
        {
            get
            {
                if(_cachedLabelActivityPairing == null)
                {
                    CacheCostAndLabels();
                }
                return _cachedLabelActivityPairing;
            }
        }

        /// <summary>
        /// The cache dictionary is created without a comparer, so this label check is
        /// case-sensitive. That differs from the macro keyword table.
        /// </summary>
        public static bool IsLabel(string activityOrLabel)
        {
            return CachedLabelActivityPairings.ContainsKey(activityOrLabel);
        }

        /// <summary>
        /// Cheap and lazy way of caching label and activity pairing. This only has to be done once as lables are only defined in the rules.
        /// </summary>
        static void CacheCostAndLabels()
        {
            // Records a cost for each activity name and for each label. An activity name keeps the
            // first cost seen, while a label keeps the lowest cost of any activity carrying it.
            Dictionary<string, int> labelCosts = new Dictionary<string, int>();
            // Reads every Activity from the MyChild rules. The cache therefore reflects the rules
            // at the moment of the first access.
            List<Activity> activities = GameRules<MyChildRules>.Get<Activity>();
            // A fresh dictionary replaces any earlier cache before it is filled.
            _cachedLabelActivityPairing = new Dictionary<string, List<Activity>>();
            foreach (Activity activity in activities)
            {
                if (!labelCosts.ContainsKey(activity.Name))
                {
                    labelCosts.Add(activity.Name, activity.Cost);
                }

                foreach (string label in activity.Labels)
                {
                    if (!labelCosts.ContainsKey(label))
                    {
                        labelCosts.Add(label, activity.Cost);
                    }
                    // Keeps the minimum. For example, if activities costing 5 and then 3 both
                    // carry the label "sport", the first sets 5 and the second lowers it to 3.
                    labelCosts[label] = Mathf.Min(activity.Cost, labelCosts[label]);

                    // A label's list is created the first time any activity names that label.
                    if (!_cachedLabelActivityPairing.ContainsKey(label))
                    {
                        _cachedLabelActivityPairing.Add(label, new List<Activity>());
                    }
                    // Stops the same activity from being listed twice under one label if its
                    // Labels collection repeats that label.
                    if (!_cachedLabelActivityPairing[label].Contains(activity))
                    {
                        _cachedLabelActivityPairing[label].Add(activity);
                    }
                }
            }
        }

        /// <summary>
        /// Backing store for CachedLabelActivityPairings. Null means the cache has not been built
        /// yet.
        /// </summary>
        static Dictionary<string, List<Activity>> _cachedLabelActivityPairing = null;

        /// <summary>
        /// Returns source itself when there are no candidates. Otherwise it sorts the candidates by
        /// a key from SublimeSearch.fuzzy_match and returns the first one. The key is the negated
        /// score, doubled when fuzzy_match reports a match, so ascending order puts the strongest
        /// candidate first and a reported match outweighs a higher unmatched score. For example, a
        /// matched score of 10 gives -20, which beats an unmatched score of 15, which gives -15.
        /// OrderBy is stable, so ties keep the input order.
        /// </summary>
        public static string FindClosestMatchFuzzy(string source, string[] strings)
        {
            if (strings == null || strings.Length == 0)
                return source;

            return strings.OrderBy(command =>
                {
                    // The out string from fuzzy_match is not used in the ranking.
                    return SublimeSearch.fuzzy_match(source, command, out int score, out string s) == false ? -score : -score * 2;

                }).ToList()[0];
        }

        /// <summary>
        /// Check routine for "set" written in dialogue, where the statement can use operator words
        /// or symbols instead of fixed token positions.
        /// </summary>
        public static class Dialogue
        {
            /// <summary>
            /// Drops the keyword when it is "set" or "set2", ignoring case, and joins the rest back
            /// into one string. It then tries each operator through PRIBEVAN.Dialogue.ParseOpVal in
            /// the order written, and the first operator that parses decides the result. Add forms
            /// go to ParsePropertyAdd, subtract forms to ParsePropertyAdd with a negated value, and
            /// assignment forms to ParsePropertySet. If none parses, tokens[1] is treated as a game
            /// event name.
            /// </summary>
            public static bool Set(string[] tokens, ref string errorMessage)
            {
                if (tokens[0].EqualsInvariantLower("set") || tokens[0].EqualsInvariantLower("set2"))
                {
                    tokens = tokens.TakeFrom(1);
                }

                string all = string.Empty;
                if(!tokens.IsNullOrEmpty())
                {
                    // Joins the tokens with single spaces, so the empty tokens from repeated
                    // spaces come back as a single space each. A lone token is used as it is.
                    all = tokens.Length > 1 ? string.Join(" ", tokens) : tokens[0];
                }
                string propertyName;
                object value;
                // The type reported by ParseOpVal is not needed for these checks, so a discard
                // name receives it.
                Type _;

                // variations of add macro "add buff tired"
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "add", out propertyName, out value, out _))
                {
                    // The value arrives as an object and is turned into text, because the property
                    // checks take string values.
                    return MultiPurpose.ParsePropertyAdd(propertyName, value.ToString(), ref errorMessage);
                }
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "+=", out propertyName, out value, out _))
                {
                    return MultiPurpose.ParsePropertyAdd(propertyName, value.ToString(), ref errorMessage);
                }
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "+", out propertyName, out value, out _))
                {
                    return MultiPurpose.ParsePropertyAdd(propertyName, value.ToString(), ref errorMessage);
                }

                // variations of add macro by passing negative value, eg. "add buff -tired"
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "subtract", out propertyName, out value, out _))
                {
                    // Subtract forms reuse the add check by putting a minus sign in front of the
                    // value text. For example, a value of 5 becomes "-5", which still parses as an
                    // integer.
                    return MultiPurpose.ParsePropertyAdd(propertyName, "-" + value, ref errorMessage);
                }
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "-=", out propertyName, out value, out _))
                {
                    return MultiPurpose.ParsePropertyAdd(propertyName, "-" + value, ref errorMessage);
                }
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "-", out propertyName, out value, out _))
                {
                    return MultiPurpose.ParsePropertyAdd(propertyName, "-" + value, ref errorMessage);
                }

                // variations of set macro, go from explicit to least explict
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "=", out propertyName, out value, out _))
                {
                    // Assignment forms only check that the property exists and that the value
                    // suits it. Nothing is assigned.
                    return MultiPurpose.ParsePropertySet(propertyName, value.ToString(), ref errorMessage);
                }
                if (PRIBEVAN.Dialogue.ParseOpVal(all, "==", out propertyName, out value, out _))
                {
                    return MultiPurpose.ParsePropertySet(propertyName, value.ToString(), ref errorMessage);
                }
                if (PRIBEVAN.Dialogue.ParseOpVal(all, " to ", out propertyName, out value, out _))
                {
                    return MultiPurpose.ParsePropertySet(propertyName, value.ToString(), ref errorMessage);
                }

                // Fallback when no operator matched. If tokens has fewer than two entries, the
                // index access throws, and the catch turns that into an error message.
                try
                {
                    // Replace removes every "$" in the token, not only a leading one, before the
                    // event lookup.
                    string gameEvent = tokens[1].Replace("$", "");
                    if (GameRules<FrameworkRules>.Contains<IGameEvent>(gameEvent))
                    {
                        return true;
                    }
                    errorMessage = gameEvent + " is invalid GameEvent name";
                    return false;
                }
                catch (Exception ex)
                {
                    // The exception text goes into errorMessage, and the method then returns false
                    // below.
                    errorMessage = "Unsupported operation in dialogue set parsing. Error: " + ex.Message;
                }
                return false;
            }

        }

        /// <summary>
        /// Check routines for the general macros add, remove, play, stop, major and set. It also
        /// holds the shared property checks that Dialogue.Set calls.
        /// </summary>
        public static class MultiPurpose
        {
            /// <summary>
            /// The second token, lower-cased, picks a category, and the third token is the name
            /// checked within it. Only the "item" category reads a fourth token. Any unknown
            /// category is treated as a property add, with args[1] as the property name and args[2]
            /// as the value; for example, "add $hunger 5" goes to ParsePropertyAdd("$hunger", "5").
            /// The table guarantees 3 to 4 tokens, so args[2] always exists.
            /// </summary>
            public static bool Add(string[] args, ref string errorMessage)
            {
                string sub = args[1].ToLower();
                switch (sub)
                {
                    case "buff":
                        string buffName = args[2];
                        if (!GameRules<MyChildRules>.Contains<Model.Trait>(buffName))
                        {
                            errorMessage =
                                $"Buff {buffName} is invalid{GetClosestMatchMessage(buffName, GameRules<MyChildRules>.Instance.GetKeys<Model.Trait>())}";
                            return false;
                        }
                        break;
                    // A label from the activity cache is accepted even when no activity has that
                    // name. The label check runs first, and the activity result is used only when
                    // the name is not a label.
                    case "activity":
                        string activity = args[2];
                        bool isActivity = GameRules<MyChildRules>.Contains<Model.Activity>(activity);
                        if (IsLabel(activity))
                        {
                            return true;
                        }
                        else if (!isActivity)
                        {
                            errorMessage =
                                $"Activity {activity} is invalid{GetClosestMatchMessage(activity, GameRules<MyChildRules>.Instance.GetKeys<Model.Activity>())}";
                            return false;
                        }
                        break;
                    // Existence is checked through GameEventService, while the suggestion list
                    // comes from the IGameEvent keys in the framework rules.
                    case "dialogue":
                        string dialogue = args[2];
                        if (!GameEventService.Exists(dialogue))
                        {
                            errorMessage =
                                $"Dialoge {dialogue} is invalid{GetClosestMatchMessage(dialogue, GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>())}";
                            return false;
                        }
                        break;
                    // "historical" names a PageRule from the MyChild rules.
                    case "historical":
                        string pagerule = args[2];
                        if (!GameRules<MyChildRules>.Contains<PageRule>(pagerule))
                        {
                            errorMessage =
                                $"Pagerule {pagerule} is invalid{GetClosestMatchMessage(pagerule, GameRules<MyChildRules>.Instance.GetKeys<PageRule>())}";
                            return false;
                        }
                        break;
                    case "item":
                        string gameItem = args[2];
                        if (!GameRules<MyChildRules>.Contains<Model.GameItem>(gameItem))
                        {
                            errorMessage =
                                $"Gameitem {gameItem} is invalid{GetClosestMatchMessage(gameItem, GameRules<MyChildRules>.Instance.GetKeys<Model.GameItem>())}";
                            return false;
                        }
                        // The optional fourth token names a target inventory, which must exist as
                        // a GameInventory.
                        if (args.Length > 3)
                        {
                            string inventoryName = args[3];
                            if (!GameRules<MyChildRules>.Contains<GameInventory>(inventoryName))
                            {
                                errorMessage =
                                    $"Inventory {inventoryName} is invalid{GetClosestMatchMessage(inventoryName, GameRules<MyChildRules>.Instance.GetKeys<Model.GameInventory>())}";
                                return false;
                            }
                        }
                        break;
                    case "promise":
                        string activityPromise = args[2];
                        if (!GameRules<MyChildRules>.Contains<Model.Activity>(activityPromise))
                        {
                            errorMessage =
                                $"Promise {activityPromise} is invalid{GetClosestMatchMessage(activityPromise, GameRules<MyChildRules>.Instance.GetKeys<Model.Activity>())}";
                            return false;
                        }
                        break;
                    // Only checks that the value parses as a float. float.TryParse without a
                    // format provider uses the current culture's decimal separator.
                    case "dirt":
                        float dirt;
                        if (!float.TryParse(args[2], out dirt))
                        {
                            errorMessage = $"Unable to convert {args[2]} to float";
                            return false;
                        }
                        break;
                    default:
                        return ParsePropertyAdd(args[1], args[2], ref errorMessage);
                }
                return true;
            }


            /// <summary>
            /// Removes one leading "$" and requires the remaining name to be a global property. Any
            /// value that parses as an int or a float is accepted whatever the property's type. For
            /// example, both "$hunger" and "hunger" are looked up as "hunger", and "-2.5" is
            /// accepted.
            /// </summary>
            public static bool ParsePropertyAdd(string name, string value, ref string errorMessage)
            {
                if (name.StartsWith("$")) { name = name.Substring(1); }

                if (!GlobalProperties.Contains(name))
                {
                    errorMessage = $"{name} is invalid property{GetClosestMatchMessage(name, GlobalProperties.GetKeys())}";
                    return false;
                }

                // if it's a numeric value, we allow add macro
                int intValToBeAdded;
                if (Int32.TryParse(value, out intValToBeAdded))
                {
                    return true;
                }

                float floatValToBeAdded;
                if (float.TryParse(value, out floatValToBeAdded))
                {
                    return true;
                }

                // The property is read only to name its type in the error message.
                GameProperty prop = GlobalProperties.Instance[name];
                errorMessage = $"Unable to convert {value} to type {prop.Type} OR it's invalid for Add macro";
                return false;
            }
            /// <summary>
            /// Only the second token is checked, case-insensitively. An optional third token,
            /// allowed by the table's range of 2 to 3, is not inspected.
            /// </summary>
            public static bool Play(string[] args, ref string errorMessage)
            {
                switch (args[1].ToLower())
                {
                    case "audio":
                    case "sfx":
                    case "music":
                    case "stinger":
                    case "motion":
                    case "audiostop":
                        return true;
                }

                errorMessage = args[1] + " is invalid option for Play";
                return false;
            }

            /// <summary>
            /// Accepts fewer options than Play: "sfx", "motion" and "audiostop" are rejected here.
            /// </summary>
            public static bool Stop(string[] args, ref string errorMessage)
            {
                switch (args[1].ToLower())
                {
                    case "audio":
                    case "music":
                    case "stinger":
                        return true;
                }

                errorMessage = args[1] + " is invalid option for Stop";
                return false;
            }

            /// <summary>
            /// The period must match a TimeOfDayPeriod enum name, ignoring case.
            /// </summary>
            public static bool Major(string[] args, ref string errorMessage)
            {
                string period = args[1];
                if(!Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)).Contains(period, StringComparer.OrdinalIgnoreCase))
                {
                    errorMessage = $"Period name {period} is invalid{GetClosestMatchMessage(period, Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)))}";
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Mirrors Add with stricter rules. There is no property fallback, an unknown category
            /// fails, and "promise" always fails. Activity labels are not accepted, only real
            /// activity names. Only the optional period check adds a closest-match suggestion.
            /// </summary>
            public static bool Remove(string[] args, ref string errorMessage)
            {
                string sub = args[1].ToLower();
                switch (sub)
                {
                    case "buff":
                        string buffName = args[2];
                        if (!GameRules<MyChildRules>.Contains<Model.Trait>(buffName))
                        {
                            errorMessage = $"Buff {buffName} is invalid";
                            return false;
                        }
                        break;
                    case "activity":
                        string activityRem = args[2];
                        if (!GameRules<MyChildRules>.Contains<Model.Activity>(activityRem))
                        {
                            errorMessage = $"Activity {activityRem} is invalid";
                            return false;
                        }
                        // The optional fourth token for activities must be a TimeOfDayPeriod name,
                        // ignoring case.
                        if (args.Length > 3)
                        {
                            string period = args[3];
                            if(!Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)).Contains(period, StringComparer.OrdinalIgnoreCase))
                            {
                                errorMessage = $"Period name {period} is invalid{GetClosestMatchMessage(period, Enum.GetNames(typeof(PRIBEVAN.GameTime.TimeOfDayPeriod)))}";
                                return false;
                            }
                        }
                        break;
                    case "item":
                        string gameItemRem = args[2];
                        if (!GameRules<MyChildRules>.Contains<Model.GameItem>(gameItemRem))
                        {
                            errorMessage = $"Gameitem {gameItemRem} is invalid";
                            return false;
                        }
                        if (args.Length > 3)
                        {
                            string inventoryName = args[3];
                            if (!GameRules<MyChildRules>.Contains<GameInventory>(inventoryName))
                            {
                                errorMessage = $"Inventory {inventoryName} is invalid";
                                return false;
                            }
                        }
                        break;
                    case "promise":
                        errorMessage = "Remove promise has not been implemented";
                        return false;
                    default:
                        errorMessage = args[1] + " is invalid option for REMOVE macro";
                        return false;
                }
                return true;
            }

            /// <summary>
            /// Exactly three tokens, so args[1] is the property and args[2] the value. Unlike the
            /// add path, a leading "$" is not removed before the lookup.
            /// </summary>
            public static bool Set(string[] args, ref string errorMessage)
            {
                return ParsePropertySet(args[1], args[2], ref errorMessage);
            }

            /// <summary>
            /// Requires an existing global property and then tries the value as an int, a bool and
            /// a float, in that order. Any of these passes whatever the property's type. A value
            /// that is none of them passes only if the property is an enum and the value matches
            /// one of its names, ignoring case. For example, "true" and "False" pass through
            /// bool.TryParse, while "blue" passes only for an enum property with a member named
            /// Blue.
            /// </summary>
            public static bool ParsePropertySet(string name, string value, ref string errorMessage)
            {
                if (!GlobalProperties.Contains(name))
                {
                    errorMessage = $"{name} is invalid property{GetClosestMatchMessage(name, GlobalProperties.GetKeys())}";
                    return false;
                }

                // Read right after the existence check so that the indexer is used only for a
                // known name.
                Type propType = GlobalProperties.Instance[name].Type;

                // if it's a numeric value, we allow add macro
                int intValToBeAdded;
                if (Int32.TryParse(value, out intValToBeAdded))
                {
                    return true;
                }

                bool boolValToBeSet;
                if (bool.TryParse(value, out boolValToBeSet))
                {
                    return true;
                }

                float floatValToBeAdded;
                if (float.TryParse(value, out floatValToBeAdded))
                {
                    return true;
                }

                // If the enum check throws, the exception is logged and false is returned without
                // setting errorMessage, so the caller keeps whatever message it had before.
                try
                {

                    //For enums
                    if (propType.IsEnum == true)
                    {
                        if (!Enum.GetNames(propType).Contains(value, StringComparer.OrdinalIgnoreCase))
                        {
                            errorMessage = $"Enum value {value} is invalid{GetClosestMatchMessage(value, Enum.GetNames(propType))}";
                            return false;
                        }
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(nameof(Macro), $"Exception caught trying to set property {name} with value {value}. Exception: {ex}");
                    return false;
                }
                // Reached by text values for non-enum properties.
                errorMessage = "Was unable to parse value " + value + " to non-string value";
                return false;
            }

        }

        /// <summary>
        /// Check routines for macros that act on a single game item and require a particular item
        /// type.
        /// </summary>
        public static class GameItemMacro
        {
            /// <summary>
            /// The name must be a GameItem either directly or through
            /// Macro.TryGetStringFromPossibleProperty, whose returned string must itself name a
            /// GameItem. The item must also implement IBreakableItem.
            /// </summary>
            public static bool Break(string[] args, ref string errorMessage)
            {
                string itemName = args[1];
                if(!GameRules<MyChildRules>.Contains<GameItem>(itemName))
                {
                    // Try see if it's a property before
                    string propertyValue = Macro.TryGetStringFromPossibleProperty(itemName);
                    if(propertyValue == null || !GameRules<MyChildRules>.Contains<GameItem>(propertyValue))
                    {
                        errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                        return false;
                    }
                    itemName = propertyValue;
                }

                GameItem item = GameRules<MyChildRules>.Get<GameItem>(itemName);
                if(!(item is IBreakableItem))
                {
                    errorMessage = "Unable to break item " + item.Name + " since it's not a breakable gameitem";
                    return false;
                }

                return true;
            }


            /// <summary>
            /// Unlike Break, there is no property lookup here: the token must be an item name as
            /// written, and the item must implement IEquippableItem.
            /// </summary>
            public static bool Equip(string[] args, ref string errorMessage)
            {
                string itemName = args[1];
                if (!GameRules<MyChildRules>.Contains<GameItem>(itemName))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                GameItem item = GameRules<MyChildRules>.Get<GameItem>(itemName);
                if (!(item is IEquippableItem))
                {
                    errorMessage = "Unable to equip item " + item.Name + " since it's not a equippable gameitem";
                    return false;
                }

                return true;
            }

            /// <summary>
            /// Applies the same check as Equip, including its "equip" wording in the error message.
            /// </summary>
            public static bool Unequip(string[] args, ref string errorMessage)
            {
                string itemName = args[1];
                if (!GameRules<MyChildRules>.Contains<GameItem>(itemName))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                GameItem item = GameRules<MyChildRules>.Get<GameItem>(itemName);
                if (!(item is IEquippableItem))
                {
                    errorMessage = "Unable to equip item " + item.Name + " since it's not a equippable gameitem";
                    return false;
                }

                return true;
            }

            /// <summary>
            /// The item must be a ClothingItem.
            /// </summary>
            public static bool ChangeClothes(string[] args, ref string errorMessage)
            {
                string itemName = args[1];
                if (!GameRules<MyChildRules>.Contains<GameItem>(itemName))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                GameItem item = GameRules<MyChildRules>.Get<GameItem>(itemName);
                if (!(item is ClothingItem))
                {
                    errorMessage = "Unable to change into item " + item.Name + " since it's not a clothing gameitem";
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Check routines for spawning and despawning items at navigations.
        /// </summary>
        public static class Spawn
        {

            /// <summary>
            /// A name that is not an INavigation in the rules passes without further checks. A name
            /// that is one must be a Navigation or a GroupedNavigation.
            /// </summary>
            public static bool DespawnItem(string[] args, ref string errorMessage)
            {
                string spawnerOrGroupName = args[1];
                bool isNavMustBeValidated = GameRules<MyChildRules>.Contains<INavigation>(spawnerOrGroupName);
                List<string> navNames = new List<string>();

                if (isNavMustBeValidated)
                {
                    INavigation nav = GameRules<MyChildRules>.Get<INavigation>(spawnerOrGroupName);
                    // The full name is needed because, inside this class, a bare "Navigation"
                    // refers to the nested static class below.
                    if (nav is Lantaro.MyChild.Navigation)
                    {
                        navNames.Add(nav.Name);
                    }
                    else if (nav is GroupedNavigation)
                    {
                        navNames.AddRange((nav as GroupedNavigation).NavigationNames);
                    }
                    else
                    {
                        errorMessage = "INavigation " + nav.Name + " is neither Navigation or GroupedNavigation";
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Exactly three tokens: the item must exist, and the spawner name follows the same
            /// optional navigation rule as DespawnItem.
            /// </summary>
            public static bool SpawnItem(string[] args, ref string errorMessage)
            {
                string gameItemName = args[1];

                if (!GameRules<MyChildRules>.Contains<GameItem>(gameItemName))
                {
                    errorMessage = "Unable to parse param " + args[1] + " to GameItem";
                    return false;
                }

                string spawnerOrGroupName = args[2];
                bool isNavMustBeValidated = GameRules<MyChildRules>.Contains<INavigation>(spawnerOrGroupName);

                GameItem gameItem = GameRules<MyChildRules>.Get<GameItem>(gameItemName);

                List<string> navNames = new List<string>();

                if (isNavMustBeValidated)
                {
                    INavigation nav = GameRules<MyChildRules>.Get<INavigation>(spawnerOrGroupName);
                    if (nav is Lantaro.MyChild.Navigation)
                    {
                        navNames.Add(nav.Name);
                    }
                    else if (nav is GroupedNavigation)
                    {
                        navNames.AddRange((nav as GroupedNavigation).NavigationNames);
                    }
                    else
                    {
                        errorMessage = "INavigation " + nav.Name + " is neither Navigation or GroupedNavigation";
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Expects arguments without the keyword, so the item name is args[0] and the optional
            /// spawner name is args[1]. It uses an out message that starts empty. Beyond the
            /// navigation check, the item type must map to a prefab path: FindableDrawing and
            /// PickUpItem do, and any other type fails.
            /// </summary>
            public static bool Validate_SpawnItem(string[] args, out string errorMessage)
            {
                errorMessage = "";
                
                if (!GameRules<MyChildRules>.Contains<GameItem>(args[0]))
                {
                    errorMessage = "Unable to parse param " + args[0] + " to GameItem";
                    return false;
                }


                //Always allow this one because if it's vs spawner, it'll be vs there. 
                if (args.Length > 1)
                {
                    if (GameRules<MyChildRules>.Contains<INavigation>(args[1]))
                    {
                        var nav_or_groupNav = GameRules<MyChildRules>.Get<INavigation>(args[1]);
                        if (!((nav_or_groupNav is Lantaro.MyChild.Navigation) || (nav_or_groupNav is GroupedNavigation)))
                        {
                            errorMessage = "INavigation " + nav_or_groupNav.Name + " is neither Navigation or GroupedNavigation";
                            return false;
                        }
                    }
                }

                // The prefab path is used here only to decide whether the item type can be
                // spawned.
                string prefabPath = null;
                var gameItem = GameRules<MyChildRules>.Get<GameItem>(args[0]);
                switch (gameItem.ItemType)
                {
                    case ItemType.FindableDrawing:
                        prefabPath = "Prefabs/SpawnableItems/FindableDrawingContainer";
                        break;
                    case ItemType.PickUpItem:
                        prefabPath = "Prefabs/SpawnableItems/PickUpContainer";
                        break;
                    default:
                        break;

                }
                //Find prefab for spawnable item
                if (string.IsNullOrEmpty(prefabPath))
                {
                    errorMessage = $"Unable to spawn item {gameItem.Name} of type {gameItem.ItemType.ToString()} as there is no prefab made for it";
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Fire and FireASAP apply the same check: the name must be an IGameEvent in the framework
        /// rules. The suggestion comes from RuleUtil alone, not from the combined two-matcher
        /// message.
        /// </summary>
        public static class Event
        { 
            public static bool Fire(string[] args, ref string errorMessage)
            {
                string eventName = args[1];
                if (GameRules<FrameworkRules>.Contains<IGameEvent>(eventName))
                {
                    return true;
                }
                string closest = RuleUtil.FindClosestMatch(eventName, GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
                errorMessage = eventName + $" is invalid GameEvent name - Closest match is {closest}";
                return false;
            }

            public static bool FireASAP(string[] args, ref string errorMessage)
            {
                string eventName = args[1];
                if (GameRules<FrameworkRules>.Contains<IGameEvent>(eventName))
                {
                    return true;
                }

                string closest = RuleUtil.FindClosestMatch(eventName, GameRules<FrameworkRules>.Instance.GetKeys<IGameEvent>());
                errorMessage = eventName + $" is invalid GameEvent name - Closest match is {closest}";
                return false;
            }
        }

        /// <summary>
        /// Lock and Unlock accept any INavigation, while UnlockOnly and GoTo also require a plain
        /// Navigation rather than a GroupedNavigation or another type.
        /// </summary>
        public static class Navigation
        {
            public static bool Lock(string[] args, ref string errorMessage)
            {
                string navName = args[1];
                if (GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    return true;
                }

                string closest = RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                errorMessage = navName + $" is invalid navigation name - Closest match is {closest}";
                return false;
            }

            public static bool Unlock(string[] args, ref string errorMessage)
            {
                string navName = args[1];
                if (GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    return true;
                }

                string closest = RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                errorMessage = navName + $" is invalid navigation name - Closest match is {closest}";
                return false;
            }

            public static bool UnlockOnly(string[] args, ref string errorMessage)
            {
                string navName = args[1];
                if (!GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    string closest = RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                    errorMessage = navName + $" is invalid navigation name - Closest match is {closest}";
                    return false;
                }

                INavigation navigation = GameRules<MyChildRules>.Get<INavigation>(navName);
                if (!(navigation is Lantaro.MyChild.Navigation))
                {
                    // GetType().Name reports the runtime type, so the message names the actual
                    // class of the navigation that was rejected.
                    errorMessage = $"Can't run UnlockOnly on navigation of type {navigation.GetType().Name}, must be normal Navigation";
                    return false;
                }

                return true;
            }

            public static bool GoTo(string[] args, ref string errorMessage)
            {
                string navName = args[1];
                if (!GameRules<MyChildRules>.Contains<INavigation>(navName))
                {
                    string closest = RuleUtil.FindClosestMatch(navName, GameRules<MyChildRules>.Instance.GetKeys<INavigation>());
                    errorMessage = navName + $" is invalid navigation name - Closest match is {closest}";
                    return false;
                }

                INavigation navigation = GameRules<MyChildRules>.Get<INavigation>(navName);
                if (!(navigation is Lantaro.MyChild.Navigation))
                {
                    errorMessage = $"Can't run Goto on navigation of type {navigation.GetType().Name}";
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// These routines accept any arguments and always return true.
        /// </summary>
        public static class Panel
        {
            public static bool Show(string[] args, ref string errorMessage)
            {
                return true;
            }

            public static bool Hide(string[] args, ref string errorMessage)
            {
                return true;
            }

            public static bool Toggle(string[] args, ref string errorMessage)
            {
                return true;
            }
        }

        public static class Live2D
        {
            /// <summary>
            /// Exactly three tokens. The value must parse as a float, which is checked first. The
            /// parameter name must appear among the values, not the keys, of
            /// Live2DParameterDictionary.
            /// </summary>
            public static bool ParamDirectly(string[] args, ref string errorMessage)
            {
                string param = args[1];

                float value;
                if (!float.TryParse(args[2], out value))
                {
                    errorMessage = $"Can't parse {args[2]} to float when trying to modify Live2D parameter {param}";
                    return false;
                }

                if (!Live2DDictionaryMapping.Live2DParameterDictionary.ContainsValue(param))
                {
                    errorMessage = $"{param}is an invalid param name for modifying the Live2D character";
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Added for notification.queue
        /// </summary>
        public static class Other
        {
            /// <summary>
            /// Queue a Notification such as TutorialNotification or NoteNotification by passing in
            /// its corresponding name in the GameRules.xls
            /// </summary>
            public static bool Queue(string[] args, ref string errorMessage)
            {
                string queueType = args[1]; //Tutorial or Note
                string notificationName = args[2]; //Name is defined in the rule variable
                // Notification.GetRuleTypeName turns the queue type into the rule key that is
                // checked against the framework's INotificationConfig entries.
                string notificationRuleTypename = Notification.GetRuleTypeName(queueType);
                if (!GameRules<FrameworkRules>.Contains<INotificationConfig>(notificationRuleTypename))
                {
                    errorMessage = $"{queueType} is invalid name for notification type{GetClosestMatchMessage(notificationRuleTypename, GameRules<FrameworkRules>.Instance.GetKeys<INotificationConfig>())}";
                    return false;
                }

                // The name passes if it exists as either a TutorialNotification or a
                // NoteNotification.
                if (!GameRules<MyChildRules>.Contains<TutorialNotification>(notificationName) && 
                    !GameRules<MyChildRules>.Contains<NoteNotification>(notificationName))
                {
                    // Suggestions are drawn only from the TutorialNotification keys, even though
                    // note names are also accepted.
                    errorMessage = $"{notificationName} doesn't exist as notification{GetClosestMatchMessage(notificationName, GameRules<MyChildRules>.Instance.GetKeys<TutorialNotification>())}";
                    return false;
                }
                return true;
            }
        }
    }
}
