/*
 * Checks one day's configuration against the loaded game rules and logs what it finds through the
 * framework log. ValidateDay stores the config, resets the shared static state, walks every
 * mandatory period, then prints the collected messages. Each period is first checked against the
 * known major time periods. For a known period the checks cover overtime consistency, whether the
 * mandatory activities fit in the period's minor-period budget, and whether every mandatory entry
 * names something that exists. To price dialogue, the cost check opens the dialogue's JSON node
 * file, follows node links into root-to-leaf paths and takes the costliest path's "add activity"
 * commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Lantaro.MyChild.Model;
using Lantaro.MyChild.Utils;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// All state is static and shared by the methods below for the day being validated; it is
    /// rebuilt at the start of each ValidateDay call so results from a previous day do not carry
    /// over.
    /// </summary>
    public class DayConfigValidator
    {
        /// <summary>
        /// Extra checks keyed by activity name, run after the name itself is known to be valid;
        /// each receives the full mandatory string including any parameters.
        /// </summary>
        private static Dictionary<string, ValidateMethod> _activitySpecificValidations = new Dictionary<string, ValidateMethod>();
        /// <summary>
        /// Key true marks an error and false a warning, kept in the order found.
        /// </summary>
        private static List<KeyValuePair<bool, string>> _validateMessages = new List<KeyValuePair<bool, string>>();
        private static bool _validateFoundErrors = false;
        private static bool _validateFoundWarnings = false;
        /// <summary>
        /// Every activity rule keyed by its Name; used for cost lookups and for resolving labels.
        /// </summary>
        private static Dictionary<string, MyChild.Model.Activity> _validateActivities;
        /// <summary>
        /// Distinct union of the labels of all activities, so any label in here belongs to at least
        /// one activity.
        /// </summary>
        private static List<string> _validateLabels;
        private static List<string> _validateMacroNames;
        private static DayConfig _dayConfigValidating;

        /// <summary>
        /// Dialogue file and starting-node pairs whose loops are expected; SearchForPaths skips the
        /// loop error for these.
        /// </summary>
        private static List<LoopDialogueException> _loopDialogueExceptions = new List<LoopDialogueException>()
        {
            new LoopDialogueException()
            {
                FileName = "Dialogue/Story_Day_036",
                StartingNode = "Bastard"
            },
            new LoopDialogueException()
            {
                FileName = "Dialogue/Story_Day_035",
                StartingNode = "Bastard"
            }
        };
        //-----------------------------------------------
        // Validation
        //-----------------------------------------------
        private static void InitalizeVariables()
        {
            // Clears messages and flags so only this day's findings are logged.
            _validateMessages = new List<KeyValuePair<bool, string>>();
            _validateFoundErrors = false;
            _validateFoundWarnings = false;
            _validateMacroNames = MacroValidator.GetMacroKeywords();

            _activitySpecificValidations = new Dictionary<string, ValidateMethod>()
            {
                { "HideAndSeek", Validate_HideAndSeek },
                { "FindDrawing", Validate_FindDrawing },
            };
            // ToDictionary throws if two activity rules share a Name.
            _validateActivities = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.Activity>().ToDictionary(k => k.Name, v => v);
            _validateLabels = _validateActivities.Values.SelectMany(t => t.Labels).Distinct().ToList();
        }

        /// <summary>
        /// Entry point: the config must be stored first because every check and the final log read
        /// _dayConfigValidating.
        /// </summary>
        public static void ValidateDay(DayConfig dayConfig)
        {
            _dayConfigValidating = dayConfig;
            InitalizeVariables();
            ValidateMandatoryPeriods();
            LogErrorsAndWarningsIfAny();
        }

        private static void Validate_AddError(string message)
        {
            _validateFoundErrors = true;
            _validateMessages.Add(new KeyValuePair<bool, string>(true, message));
        }

        private static void Validate_AddWarning(string message)
        {
            _validateFoundWarnings = true;
            _validateMessages.Add(new KeyValuePair<bool, string>(false, message));
        }

        /// <summary>
        /// The boolean result is not read by ValidateActivityOrLabel or ValidateMandatoryName;
        /// findings are reported only through Validate_AddError.
        /// </summary>
        private static bool Validate_HideAndSeek(string fullActivityName)
        {
            //Can't assume what labels and children can be stored with this activity, or whether serenade exists at this point in development, so skip this for now 
            return true;
        }
        
        /// <summary>
        /// Expects the activity name followed by space-separated item parameters, e.g. "FindDrawing
        /// X"; a bare "FindDrawing" has one token and gets the missing-parameter error.
        /// </summary>
        private static bool Validate_FindDrawing(string fullActivityName)
        {
            var activityNameSplit = fullActivityName.Split(' ');

            if (activityNameSplit.Length == 1)
            {
                Validate_AddError($"FindDrawing activity requires GameItem parameter of type {ItemType.FindableDrawing}");
                return false;
            }
            
            string message;
            // Everything after the activity name is handed to the spawn utility, which supplies
            // its own error text on failure.
            if (!SpawnGameItemUtility.Validate_SpawnItem(activityNameSplit.Skip(1).ToArray(), out message))
            {
                Validate_AddError(message);
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Checks on a period run only after it matches a known major period, because
        /// ValidateOvertime and ValidateCost look the period up again and dereference the result
        /// without a null check.
        /// </summary>
        private static void ValidateMandatoryPeriods()
        {
            foreach (KeyValuePair<PRIBEVAN.GameTime.TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities in _dayConfigValidating.MandatoryActivites)
            {
                if (!CheckForInvalidPeriods(periodActivities.Key))
                {
                    _validateFoundErrors = true;
                    continue;
                }

                ValidateOvertime(periodActivities);

                // Cost and naming checks are pointless for an empty list, but the overtime check
                // still needs to run on an empty EveningOvertime list.
                if (periodActivities.Value.Count > 0)
                {
                    ValidateCost(periodActivities);
                    Validate_MandatoryNaming(periodActivities);
                }
            }
        }

        /// <summary>
        /// Returns false and records an error when no IMajorTimePeriod rule has this period as its
        /// MajorPeriod.
        /// </summary>
        private static bool CheckForInvalidPeriods(PRIBEVAN.GameTime.TimeOfDayPeriod period)
        {
            if (PRIBEVAN.GameRules<MyChildRules>.Get<IMajorTimePeriod>()
                .FirstOrDefault(t => t.MajorPeriod == period) == null)
            {
                _validateFoundErrors = true;
                Validate_AddError($"Invalid period {period.ToString()} found in dayconfig {_dayConfigValidating.Name}");
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Only acts on the EveningOvertime period: an enabled flag with no entries is an error,
        /// while entries with the flag off only warn.
        /// </summary>
        private static void ValidateOvertime(KeyValuePair<PRIBEVAN.GameTime.TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities)
        {
            var period = PRIBEVAN.GameRules<MyChildRules>.Get<IMajorTimePeriod>()
                .FirstOrDefault(t => t.MajorPeriod == periodActivities.Key);

            if (period.MajorPeriod != PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime)
            {
                return;
            }
            
            if (_dayConfigValidating.OvertimeEnabled && periodActivities.Value.Count == 0)
            {
                Validate_AddError($"Dayconfig {_dayConfigValidating.Name} has overtime enabled with no entries in EveningOvertime period");
            }
            else if (!_dayConfigValidating.OvertimeEnabled && periodActivities.Value.Count > 0)
            {
                Validate_AddWarning($"DayConfig {_dayConfigValidating.Name} has overtime disabled with {periodActivities.Value.Count} entries in EveningOvertime");
            }
        }

        /// <summary>
        /// True when any DocumentItem game item has a DueDate equal to the day being validated.
        /// </summary>
        private static bool HasAnyDueDocumentsInDay()
        {
            return PRIBEVAN.GameRules<MyChildRules>.GetAs<GameItem, DocumentItem>(true).Any(t => t.DueDate == _dayConfigValidating.Day);
        }
        
        /// <summary>
        /// Sums a lower-bound cost for the period and compares it with NumMinorPeriods. Example: a
        /// period of 4 minor periods that is the day's start major with StartMinor 2 begins at cost
        /// 1; an activity costing 2 and a label whose cheapest activity costs 1 bring it to 4,
        /// which is allowed; a dialogue adding 1 more makes 5 and reports an error.
        /// </summary>
        private static void ValidateCost(KeyValuePair<PRIBEVAN.GameTime.TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities)
        {
            var period = PRIBEVAN.GameRules<MyChildRules>.Get<IMajorTimePeriod>()
                .FirstOrDefault(t => t.MajorPeriod == periodActivities.Key);

            int maxPeriodCost = period.NumMinorPeriods;
            int mandatoryCost = 0;
            int possibleDialogueCost = 0;
            if (period.MajorPeriod == _dayConfigValidating.StartMajor)
            {
                // Minor periods before the day's starting slot are already used, so StartMinor 1
                // adds nothing.
                mandatoryCost += _dayConfigValidating.StartMinor - 1;
            }

            if (period.MajorPeriod == PRIBEVAN.GameTime.TimeOfDayPeriod.Evening ||
                period.MajorPeriod == PRIBEVAN.GameTime.TimeOfDayPeriod.EveningOvertime)
            {
                // A document due this day adds one minor period to the Evening or EveningOvertime
                // budget.
                if (HasAnyDueDocumentsInDay())
                {
                    mandatoryCost++;
                }
            }

            foreach (var mandatoryName in periodActivities.Value)
            {
                string mandatory = mandatoryName.Key;
                if (_validateActivities.ContainsKey(mandatory))
                {
                    mandatoryCost += _validateActivities[mandatory].Cost;
                    continue;
                }
                
                // A label can match several activities; the cheapest is used so the check reports
                // only overruns that happen even in the best case.
                if (_validateLabels.Contains(mandatory))
                {
                    // we will err on the side of least cost here
                    int minCost = _validateActivities.Values.Where(t => t.Labels.Contains(mandatory)).ToList().Min(t => t.Cost);

                    mandatoryCost += minCost;
                }

                // Entries starting with "#" that name a game event are priced by the activities
                // their dialogue can add; other entries, such as "*" wait-for conditions, add
                // nothing.
                if (mandatory.StartsWith("#"))
                {
                    // event or dialogue
                    if (PRIBEVAN.GameRules<PRIBEVAN.FrameworkRules>.Contains<PRIBEVAN.IGameEvent>(mandatory.Substring(1)))
                    {
                        // Each dialogue entry overwrites possibleDialogueCost, so the message
                        // shows the amount from the last one while mandatoryCost holds the sum of
                        // all.
                        possibleDialogueCost = GetPossibleAddActivityCostFromEvent(mandatory.Substring(1));
                        mandatoryCost += possibleDialogueCost;
                    }
                }
            }

            // Reported whenever the mandatory cost exceeds the period's budget.
            if (mandatoryCost > maxPeriodCost)
            {
                Validate_AddError($"DayConfig {_dayConfigValidating.Name} is invalid due to period {period.MajorPeriod.ToString()} has cost of {period.NumMinorPeriods} while mandatory cost is calculated at {mandatoryCost}" +
                                  $"{(possibleDialogueCost > 0 ? $" ({possibleDialogueCost} which comes from dialogue)" : "") }");
            }
        }

        /// <summary>
        /// Gets the possible max addactivity cost from event or dialogue
        /// </summary>
        /// <param name="eventName">Name of event or dialogue without hash tag (#)</param>
        /// <returns></returns>
        private static int GetPossibleAddActivityCostFromEvent(string eventName)
        {
            // Returns 0 for events that are not dialogue events, so ordinary events cost nothing
            // here.
            PRIBEVAN.DialogueGameEvent dge = PRIBEVAN.GameRules<PRIBEVAN.FrameworkRules>.Get<PRIBEVAN.IGameEvent>(eventName, true) as PRIBEVAN.DialogueGameEvent;

            if (dge == null)
            {
                return 0;
            }

            TextAsset dialogueFile = Resources.Load<TextAsset>(dge.File);

            // The file is parsed fresh on each call, so every node starts with an empty Children
            // list before the search below fills it.
            List<DayConfigYarnNode> nodes = JsonConvert.DeserializeObject<List<DayConfigYarnNode>>(dialogueFile.text);

            List<string> bodies = new List<string>();
            List<DayConfigYarnNode> searchNode = new List<DayConfigYarnNode>();
            List<DayConfigYarnNode> searchedNodes = new List<DayConfigYarnNode>();

            // The walk starts at the node whose title equals the event's Sequence.
            DayConfigYarnNode startNode = nodes.Find(node => node.title == dge.Sequence);
            DayConfigYarnNode currentNode;
            
            if (startNode == null)
            {
                PRIBEVAN.Log.Error($"Was unable to find node {dge.Sequence} at file {dge.File}");
                return 0;
            }

            searchNode.Add(startNode);

            // Breadth-first walk over linked nodes; each node is dequeued once and gets its
            // Children set from its body links, which builds the graph that SearchForPaths later
            // explores.
            while (searchNode.Count > 0)
            {
                currentNode = searchNode[0];
                bodies.Add(currentNode.body);
                searchNode.RemoveAt(0);
                searchedNodes.Add(currentNode);

                var childrenNodes = GetNodesRelated(currentNode.body, nodes);

                if (childrenNodes.Count > 0)
                {
                    currentNode.Children.AddRange(childrenNodes);
                    foreach (var childNode in childrenNodes)
                    {
                        // Skipping nodes already visited or already queued keeps each node from
                        // being expanded twice, so its Children are not appended again.
                        if (!searchedNodes.Contains(childNode) && !searchNode.Contains(childNode))
                        {
                            searchNode.Add(childNode);
                        }
                    }
                }
            }
            
            if (searchedNodes.Count == 0)
            {
                return 0;
            }
            
            List<List<DayConfigYarnNode>> paths = new List<List<DayConfigYarnNode>>();
            SearchForPaths(startNode, new List<DayConfigYarnNode>(), ref paths, dge.File);

            // Captures the word after "add activity", ignoring case and stopping at a space or
            // '>', e.g. "<<add activity Cook>>" gives "Cook".
            var regex = new System.Text.RegularExpressions.Regex(@"(?:add activity )([^ >]*)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

            int possibleDialogueMax = 0;
            
            foreach (var path in paths)
            {
                int potentialCost = 0;
                // Only the first match in each node body is taken, so a node contributes at most
                // one activity.
                List<string> addActivityEntries = path.Select(t => t.body).ToList()
                    .Select(t => regex.Match(t)).Where(t => t.Success).Select(t => t.Groups[1].Value).ToList();
                
                // Example: for a path A -> B where A adds an activity costing 2 and B adds a label
                // whose cheapest activity costs 1, the path costs 3; the largest path total is
                // returned.
                if (addActivityEntries.Count > 0)
                {
                    foreach (var activityOrLabel in addActivityEntries)
                    {
                        if (_validateActivities.ContainsKey(activityOrLabel))
                        {
                            potentialCost += _validateActivities[activityOrLabel].Cost;
                        }
                        else if (_validateLabels.Contains(activityOrLabel))
                        {
                            // we will err on the side of least cost here
                            int minCost = _validateActivities.Values.Where(t => t.Labels.Contains(activityOrLabel)).ToList().Min(t => t.Cost);

                            potentialCost += minCost;
                        }
                    }
                }

                possibleDialogueMax = Math.Max(possibleDialogueMax, potentialCost);
            }

            // The text asset is handed back for unloading once its contents have been parsed.
            SimpleResourceHandler.MarkAssetForUnload(dialogueFile, null);
            return possibleDialogueMax;
        }

        /// <summary>
        /// Finds Yarn-style links "[[option text|Target]]", takes the part after '|', removes
        /// repeated targets and maps each to the node with that title ignoring case; targets with
        /// no such node are dropped.
        /// </summary>
        private static List<DayConfigYarnNode> GetNodesRelated(string body, List<DayConfigYarnNode> nodes)
        {
            string nodeLinkRegex = @"\[\[[^|]*\|([^\]]*)\]\]";
            
            return System.Text.RegularExpressions.Regex.Matches(body, nodeLinkRegex).Cast<System.Text.RegularExpressions.Match>().ToList().Select(t => t.Groups[1].Value).ToList()
                .Distinct().ToList().Select(t => nodes.FirstOrDefault(x => x.title.Equals(t, StringComparison.OrdinalIgnoreCase))).Where(t => t != null).ToList();
        }

        /// <summary>
        /// Depth-first search with backtracking: nodeList is the current path from the start node,
        /// and a copy is stored in pathLists on reaching a node without children.
        /// </summary>
        private static void SearchForPaths(DayConfigYarnNode node, List<DayConfigYarnNode> nodeList, ref List<List<DayConfigYarnNode>> pathLists, string fileName)
        {
            if (node == null)
            {
                PRIBEVAN.Log.Error(
                    $"Found empty node at patch {nodeList.Aggregate("", (string s, DayConfigYarnNode tNode) => s + tNode.title + " -> ")}");
                return;
            }
            
            nodeList.Add(node);
            
            if (node.Children == null || node.Children.Count == 0)
            {
                pathLists.Add(new List<DayConfigYarnNode>(nodeList));
                // The node is removed before returning so the caller's path is back to its earlier
                // state for the next sibling.
                nodeList.Remove(node);
                return;
            }
            
            foreach (var childNode in node.Children)
            {
                // A child already on the current path would loop forever, so that branch is not
                // followed; a path whose only children loop back produces no entry in pathLists.
                if (nodeList.Contains(childNode))
                {
                    // Struct equality compares FileName and StartingNode field by field, so a new
                    // value matches a listed exception when both fields are equal.
                    if (!_loopDialogueExceptions.Contains(new LoopDialogueException()
                        {
                            FileName = fileName,
                            StartingNode = nodeList[0].title
                        }))
                    {
                        PRIBEVAN.Log.Error(
                            $"Found infinite loop in dialogue file {fileName} following path: {nodeList.Aggregate("", (string s, DayConfigYarnNode n) => s + n.title + " -> ")}{childNode.title}");
                    }

                    continue;
                }
                
                SearchForPaths(childNode, nodeList, ref pathLists, fileName);
            }

            nodeList.Remove(node);
        }
        
        private List<string> GetSequentialNodes(string text)
        {
            return null;
        }

        /// <summary>
        /// The leading "#" is removed; an unknown name is reported with the nearest event key.
        /// </summary>
        private static void ValidateEvent(string mandatory)
        {
            var eventOrDialogue = mandatory.Substring(1);
            if (!PRIBEVAN.GameRules<PRIBEVAN.FrameworkRules>.Contains<PRIBEVAN.IGameEvent>(eventOrDialogue))
            {
                Validate_AddError($"Event or dialogue {eventOrDialogue} doesn't exist in DayConfig, closest match is {PRIBEVAN.RuleUtil.FindClosestMatch(eventOrDialogue, PRIBEVAN.GameRules<PRIBEVAN.FrameworkRules>.Instance.GetKeys<PRIBEVAN.IGameEvent>())}");
            }
        }

        /// <summary>
        /// The leading "*" is removed and the rest must be a wait-for condition key.
        /// </summary>
        private static void ValidateWaitForCondition(string mandatory)
        {
            var waitFor = mandatory.Substring(1);
            if (!PRIBEVAN.GameRules<MyChildRules>.Contains<IWaitForCondition>(waitFor))
            {
                Validate_AddError($"Event or dialogue {waitFor} doesn't exist in DayConfig, closest match is {PRIBEVAN.RuleUtil.FindClosestMatch(waitFor, PRIBEVAN.GameRules<MyChildRules>.Instance.GetKeys<IWaitForCondition>())}");                
            }
        }

        /// <summary>
        /// A single word is accepted as an activity name or as any activity label, e.g.
        /// "FindDrawing" alone passes the name check and then fails inside Validate_FindDrawing for
        /// lacking a parameter.
        /// </summary>
        private static void ValidateActivityOrLabel(string mandatory)
        {
            if (!PRIBEVAN.GameRules<MyChildRules>.Contains<Lantaro.MyChild.Model.Activity>(mandatory) && !_validateLabels.Contains(mandatory))
            {
                Validate_AddError($"Mandatory {mandatory} is not a valid activity or label. Closest match is {PRIBEVAN.RuleUtil.FindClosestMatch(mandatory, PRIBEVAN.GameRules<MyChildRules>.Instance.GetKeys<Lantaro.MyChild.Model.Activity>().Concat(_validateLabels).ToArray())}");
            }
            else
            {
                if (_activitySpecificValidations.ContainsKey(mandatory))
                {
                    _activitySpecificValidations[mandatory](mandatory);
                }
            }
        }

        private static void ValidateMacro(string mandatory)
        {
            string validationMessage = "";
            
            if (!MacroValidator.IsValidMacro(mandatory, ref validationMessage))
            {
                 Validate_AddError(validationMessage);
            }
        }

        /// <summary>
        /// Decides how to check an entry from its form: "#" prefix means event or dialogue, "*"
        /// prefix means wait-for condition, one word means activity or label, a first word that is
        /// a macro keyword (case ignored) means macro, and anything else is an activity followed by
        /// parameters.
        /// </summary>
        private static void ValidateMandatoryName(string mandatory)
        {
            if(mandatory.StartsWith("#"))
            {
                ValidateEvent(mandatory);
                return;
            }
            if (mandatory.StartsWith("*"))
            {
                ValidateWaitForCondition(mandatory);
                return;
            }
                
            string[] mandatoryNameSplit = mandatory.Split(' ');
            if (mandatoryNameSplit.Length == 1)
            {
                ValidateActivityOrLabel(mandatoryNameSplit[0]);
                return;
            }

            if (_validateMacroNames.Contains(mandatoryNameSplit[0], StringComparer.InvariantCultureIgnoreCase))
            {
                ValidateMacro(mandatory);
                return;
            }
                
            var activityName = mandatoryNameSplit[0];
            if (!PRIBEVAN.GameRules<MyChildRules>.Contains<Lantaro.MyChild.Model.Activity>(activityName))
            {
                Validate_AddError($"Mandatory {activityName} is not a valid activity. Closest match is {PRIBEVAN.RuleUtil.FindClosestMatch(activityName, PRIBEVAN.GameRules<MyChildRules>.Instance.GetKeys<Lantaro.MyChild.Model.Activity>())}");
                return;
            }

            var activity = PRIBEVAN.GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.Activity>(activityName, false);
            if (_activitySpecificValidations.ContainsKey(activity.Name))
            {
                _activitySpecificValidations[activity.Name](mandatory);
            }

            // Each parameter after the activity name must be a GameItem or INavigation key; every
            // one that is neither adds a separate error.
            for (var i = 1; i < mandatoryNameSplit.Length; ++i)
            {
                if (PRIBEVAN.GameRules<MyChildRules>.Contains<GameItem>(mandatoryNameSplit[i]) ||
                    PRIBEVAN.GameRules<MyChildRules>.Contains<INavigation>(mandatoryNameSplit[i]))
                {
                    continue;
                }

                // Mail Activity constructs the parameters that follow into the contents of a message
                if (activity is MailActivity)
                {
                    // Once a parameter is neither an item nor a navigation key, the rest of the
                    // line is left unchecked for mail activities.
                    break;
                }
                
                Validate_AddError($"Unable to parse param {mandatoryNameSplit[i]} for activity {activity.Name}");
            }
        }

        private static void Validate_MandatoryNaming(KeyValuePair<PRIBEVAN.GameTime.TimeOfDayPeriod, List<KeyValuePair<string, int>>> periodActivities)
        {
            foreach (var mandatoryName in periodActivities.Value)
            {
                ValidateMandatoryName(mandatoryName.Key);
            }
        }

        private delegate bool ValidateMethod(string fullActivityName);

        /// <summary>
        /// The header is logged only when errors were found, and only messages flagged as errors
        /// are printed, each prefixed with an arrow.
        /// </summary>
        private static void LogErrorsAndWarningsIfAny()
        {
            if (_validateFoundErrors || _validateFoundWarnings)
            {
                if (_validateFoundErrors)
                {
                    PRIBEVAN.Log.Error("AlphaProofing", $"DayConfig {_dayConfigValidating.Name} has the following errors");
                }

                foreach (var logMsg in _validateMessages)
                {
                    if (logMsg.Key == true)
                    {
                        PRIBEVAN.Log.Error("AlphaProofing", $"--> {logMsg.Value}");
                    }
                }
            }
        }
        
        public class DayConfigPosition

        {
            public int x { get; set; }
            public int y { get; set; }
        }
        
        /// <summary>
        /// Shape of one node in a dialogue JSON file; title, tags, body, position and colorID come
        /// from the file, while Children is filled during the link walk.
        /// </summary>
        public class DayConfigYarnNode
        {
            public string title { get; set; }
            public string tags { get; set; }
            public string body { get; set; }
            public DayConfigPosition position { get; set; }
            
            public int colorID { get; set; }

            public List<DayConfigYarnNode> Children = new List<DayConfigYarnNode>();
        } 
        
        private struct LoopDialogueException
        {
            public string FileName;
            public string StartingNode;
        }
    }
}
