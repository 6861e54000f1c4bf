/*
 * Runs a dialogue as one coroutine: Run records the position and starts RunNodes, which visits
 * nodes by name until no next node remains, then raises OnChatComplete, whose listener
 * ChatCompleted clears IsRunning and notifies the implementation and DialogueService. For each
 * node a tag coroutine may run first, then RunBody walks the lines, keeping an if/elseif/else
 * stack, running macros, collecting a jump or choices and showing text through
 * DialogueImplementation. Conditions go through IsTrue, which splits them into or/and parts, each
 * an evaluator call, a comparison or a single value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using PRIBEVAN.Dialogues;
using UnityEngine;
using UnityEngine.Events;

namespace PRIBEVAN
{
    /// <summary>
    /// Runs dialogue files from a start node. A body line is a text line ("Text #line:Key" shows
    /// the text of Key in the current language), a macro "&lt;&lt;keyword words&gt;&gt;", a
    /// condition "&lt;&lt;if ...&gt;&gt;", "&lt;&lt;elseif ...&gt;&gt;", "&lt;&lt;else&gt;&gt;",
    /// "&lt;&lt;endif&gt;&gt;", a choice "[[Text|Node]]" or a jump "[[Node]]". A jump leaves the
    /// node at once; the choices are offered when the body ends; with neither the dialogue ends.
    /// </summary>
    public class Dialogue : ManagedBehaviour
    {
        /// <summary>
        /// Two-character operators come before "&gt;" and "&lt;", so "$x &gt;= 3" splits at "&gt;="
        /// and not at "&gt;" with "= 3" left over; " is " keeps its spaces so it matches only as a
        /// word, and trimmed to "is" it falls to equality in Compare.
        /// </summary>
        private static readonly string[] ComparisonOperators = { "==", "!=", ">=", "<=", ">", "<", " is " };
        /// <summary>
        /// Group 1 is the optional subject, group 2 the function, group 3 the raw parameters:
        /// "Shop.HasItem(Apple, 2)" gives "Shop", "HasItem" and "Apple, 2". Nested parentheses
        /// don't match.
        /// </summary>
        private static readonly Regex EvaluatorCall = new Regex(@"^\s*(?:([A-Za-z0-9_/]+)\.)?([A-Za-z0-9_]+)\s*\(([^()]*)\)\s*$");
        /// <summary>
        /// Group 1, matched only for choices, is the text before "|" and group 2 the node:
        /// "[[Leave|End]]" gives "Leave" and "End", while "[[End]]" leaves group 1 unmatched and is
        /// a jump.
        /// </summary>
        private static readonly Regex Link = new Regex(@"\[\[(?:([^|\]]*)\|)?([^\]]*)\]\]");
        /// <summary>
        /// Takes the whitespace before the tag too, so replacing a match with nothing strips the
        /// tag from shown text.
        /// </summary>
        private static readonly Regex LineKey = new Regex(@"\s*#line:(\S+)");

        public static Dialogue Instance { get; private set; }

        /// <summary>
        /// Raised with the dialogue name when a dialogue ends; a cancel raises it with "Canceled"
        /// after ForceStop.
        /// </summary>
        public UnityEvent<string> OnChatComplete = new UnityEvent<string>();

        private DialogueImplementation _implementation;
        private Coroutine _running;
        /// <summary>
        /// These only feed Position; _line counts the raw lines of the current node body, blank
        /// ones included.
        /// </summary>
        private string _file;
        private string _node;
        private int _line;
        /// <summary>
        /// Kept for DialogueService.DialogueCompleted, which gets this name even when the event
        /// carries another one.
        /// </summary>
        private string _dialogueName;

        public bool IsRunning { get; private set; }

        /// <summary>
        /// "[file@node:line] " of the line running, empty when no dialogue runs.
        /// </summary>
        public string Position => IsRunning ? $"[{_file}@{_node}:{_line}] " : string.Empty;

        protected override void OnAwake()
        {
            base.OnAwake();
            Instance = this;
            // Any Invoke of OnChatComplete, not only the one at the end of RunNodes, goes through
            // ChatCompleted.
            OnChatComplete.AddListener(ChatCompleted);
        }

        public void Run(string file, Dictionary<string, Node> nodes, string startNode, float delay)
        {
            // A second Run is refused and the running dialogue goes on.
            if (IsRunning)
            {
                Log.Error("Dialogue", $"{Position}Can't start {file}@{startNode} while a dialogue runs");
                return;
            }

            _implementation = GetComponent<DialogueImplementation>();
            IsRunning = true;
            _file = file;
            _node = startNode;
            _line = 0;
            _dialogueName = file + "@" + startNode;
            // Kept so ForceStop can stop this coroutine.
            _running = StartCoroutine(RunNodes(_dialogueName, nodes, startNode, delay));
        }

        /// <summary>
        /// Stops the running dialogue and the macro it waits for. Completion is not raised.
        /// </summary>
        public void ForceStop()
        {
            if (_running != null)
            {
                StopCoroutine(_running);
                _running = null;
            }
            IsRunning = false;
        }

        private void ChatCompleted(string dialogueName)
        {
            IsRunning = false;
            _implementation.DialogueCompleted(dialogueName);
            DialogueService.Instance.ChatCompleted(dialogueName);
            DialogueService.Instance.DialogueCompleted(_dialogueName);
        }

        private IEnumerator RunNodes(string dialogueName, Dictionary<string, Node> nodes, string nodeName, float delay)
        {
            // The wait comes before DialogueStarted, so the panel is not opened during the delay.
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }

            _implementation.DialogueStarted();
            DialogueService.Instance.DialogueStarted();
            var settings = DialogueService.Instance.Settings;

            // Each pass runs one node; the next name is its jump, else its chosen option, else
            // null, which ends the loop.
            while (nodeName != null)
            {
                // An unknown name ends the dialogue after an error; completion is still raised.
                if (!nodes.TryGetValue(nodeName, out var node))
                {
                    Log.Error("Dialogue", $"{Position}No node '{nodeName}' in {_file}");
                    break;
                }

                // _line restarts so Position counts from the node's first body line.
                _node = node.title;
                _line = 0;
                var visited = _file + "@" + node.title;
                DialogueStatistics.Visit(visited);
                DialogueService.Instance.NodeVisited(visited);

                // A node whose first tag word has a coroutine yields its HandleTagExecution first;
                // its text lines are then not shown, though conditions, macros and links still
                // run.
                var coroutine = settings.CoroutineSettings.GetCoroutine(node);
                if (coroutine != null)
                {
                    yield return coroutine.HandleTagExecution(node);
                }

                // An iterator can't return a value, so RunBody fills this object.
                var next = new NodeResult();
                yield return RunBody(node, coroutine == null, settings, next);
                nodeName = next.Jump;

                // A jump wins: choices collected on earlier lines are dropped when a later line
                // jumps.
                if (nodeName == null && next.Choices.Count != 0)
                {
                    var texts = next.Choices.Select(choice => choice.Key).ToList();
                    var chosen = -1;
                    // ShowOptions calls back only with an index within the choices, before it
                    // ends, so chosen is set and in range when read below.
                    yield return _implementation.ShowOptions(texts, index => chosen = index);
                    nodeName = next.Choices[chosen].Value;
                }
            }

            _running = null;
            OnChatComplete.Invoke(dialogueName);
        }

        private IEnumerator RunBody(Node node, bool showText, DialogueSettings settings, NodeResult result)
        {
            // Each entry is whether its branch runs and whether a branch of the block already ran.
            var conditions = new Stack<KeyValuePair<bool, bool>>();
            // Each stack entry's Key holds whether the enclosing lines were active and its Value
            // whether a branch of this block already ran; active says whether the current line
            // runs.
            var active = true;

            foreach (var rawLine in node.text.Split('\n'))
            {
                // Counted before blank and comment lines are skipped, so it stays a true line
                // number.
                _line++;
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("//"))
                {
                    continue;
                }

                if (line.StartsWith("<<") && line.EndsWith(">>"))
                {
                    // Words between "<<" and ">>"; words[0] is the keyword and the rest, rejoined,
                    // the condition. "<<>>" gives no words and reaches RunMacro, which logs it.
                    var words = line.Substring(2, line.Length - 4).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    var condition = string.Join(" ", words.Skip(1));
                    switch (words.Length == 0 ? string.Empty : words[0])
                    {
                        case "if":
                            var parentActive = active;
                            // Within an inactive block the && skips IsTrue, so evaluators in
                            // skipped branches are not run.
                            active = parentActive && IsTrue(condition);
                            conditions.Push(new KeyValuePair<bool, bool>(parentActive, active));
                            continue;
                        case "elseif":
                        case "else":
                            // A stray elseif, else or endif logs and leaves active as it was.
                            if (conditions.Count == 0)
                            {
                                Log.Error("Dialogue", $"{Position}'{line}' without if");
                                continue;
                            }
                            var block = conditions.Pop();
                            // Example with the enclosing lines active, $a false and $b true: "if
                            // $a" pushes (true, false) with active false; "elseif $b" gives true
                            // and pushes (true, true); "else" gives false since a branch ran;
                            // "endif" pops and restores true.
                            active = block.Key && !block.Value && (words[0] == "else" || IsTrue(condition));
                            conditions.Push(new KeyValuePair<bool, bool>(block.Key, block.Value || active));
                            continue;
                        case "endif":
                            if (conditions.Count == 0)
                            {
                                Log.Error("Dialogue", $"{Position}'{line}' without if");
                                continue;
                            }
                            active = conditions.Pop().Key;
                            continue;
                    }

                    // Any other keyword is a macro, run only in an active branch.
                    if (active)
                    {
                        yield return RunMacro(words, settings);
                    }
                    continue;
                }

                if (!active)
                {
                    continue;
                }

                // A line with links is never shown. Links go left to right: a jump ends the body
                // at once, skipping later links and lines; a choice's key is sought in the text
                // after its link, so "[[Yes|Shop]] #line:Key" localises "Yes".
                var links = Link.Matches(line);
                if (links.Count != 0)
                {
                    foreach (Match link in links)
                    {
                        if (!link.Groups[1].Success)
                        {
                            result.Jump = link.Groups[2].Value.Trim();
                            yield break;
                        }
                        var text = GetText(line.Substring(link.Index + link.Length), link.Groups[1].Value);
                        result.Choices.Add(new KeyValuePair<string, string>(text, link.Groups[2].Value.Trim()));
                    }
                    continue;
                }

                if (showText)
                {
                    // The shown text loses its "#line:" tag, while GetText still finds the key in
                    // the full line.
                    yield return _implementation.ShowLine(GetText(line, LineKey.Replace(line, string.Empty)));
                }
            }
        }

        /// <summary>
        /// The text in the current language when the line carries "#line:Key", with its game data
        /// replaced.
        /// </summary>
        private static string GetText(string line, string text)
        {
            var key = LineKey.Match(line);
            return DialogueService.Instance.GetGameData(text.Trim(), key.Success ? key.Groups[1].Value : null);
        }

        private IEnumerator RunMacro(string[] words, DialogueSettings settings)
        {
            var executor = words.Length == 0 ? null : settings.MacroSettings.GetMacroExecutor<MacroExecutor>(words[0]);
            if (executor == null)
            {
                Log.Error("Dialogue", $"{Position}No macro for '{string.Join(" ", words)}'");
                yield break;
            }
            if (!executor.IsVerified(words))
            {
                Log.Error("Dialogue", $"{Position}Macro '{executor.Keyword}' takes {executor.MinNumOfParams} to {executor.MaxNumOfParams} words: {TokensToString(words)}");
                yield break;
            }
            // The body waits on the macro's enumerator, so a macro that waits holds the dialogue.
            yield return executor.Execute(words);
        }

        /// <summary>
        /// Parts joined by "or"/"||" and "and"/"&amp;&amp;"; a part is an evaluator call, a
        /// comparison such as "$Cash &gt;= 3", or a value, each negated by a leading "not" or "!".
        /// </summary>
        private bool IsTrue(string condition)
        {
            // "and" binds tighter than "or": "$a and $b or $c" is ($a and $b) or $c. Any and All
            // stop early, so later parts may not be evaluated, and there are no parentheses. "or"
            // and "and" need whitespace around them, "||" and "&&" don't.
            return Regex.Split(condition, @"\s+or\s+|\|\|").Any(any =>
                Regex.Split(any, @"\s+and\s+|&&").All(IsPartTrue));
        }

        private bool IsPartTrue(string part)
        {
            part = part.Trim();
            // Negations strip one at a time, so "not not $a" is $a; a leading "!=" is not a
            // negation.
            if (part.StartsWith("not "))
            {
                return !IsPartTrue(part.Substring(4));
            }
            if (part.StartsWith("!") && !part.StartsWith("!="))
            {
                return !IsPartTrue(part.Substring(1));
            }
            if (EvaluatorCall.IsMatch(part))
            {
                // An invalid call logs and counts as false.
                return IsEvaluatorValid(part) && RunEvaluatorFunction(part);
            }

            // The first operator of the list found past index 0 splits the part: "$Cash >= 3"
            // gives "$Cash" and 3 with ">=".
            foreach (var op in ComparisonOperators)
            {
                var index = part.IndexOf(op, StringComparison.Ordinal);
                if (index > 0)
                {
                    var left = GetValue(part.Substring(0, index));
                    var right = GetValue(part.Substring(index + op.Length));
                    return Compare(left, right, op.Trim());
                }
            }

            var value = GetValue(part);
            // true, a nonzero float or a non-empty string is true; anything else, such as the null
            // GetVar gives for an unknown property, is false.
            return value is bool flag ? flag : value is float number ? number != 0 : !string.IsNullOrEmpty(value as string);
        }

        private object GetValue(string operand)
        {
            operand = operand.Trim();
            return operand.StartsWith("$") ? _implementation.GetVar(operand) : ParseValue(operand);
        }

        private static bool Compare(object left, object right, string op)
        {
            int order;
            // If either side is a float both convert to float, with null as 0; otherwise their
            // strings compare ordinally ignoring case, so a string property "Bob" equals a bare
            // bob.
            if (left is float || right is float)
            {
                order = Convert.ToSingle(left ?? 0f, CultureInfo.InvariantCulture).CompareTo(Convert.ToSingle(right ?? 0f, CultureInfo.InvariantCulture));
            }
            else
            {
                order = string.Compare(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
            }

            switch (op)
            {
                case "!=": return order != 0;
                case ">=": return order >= 0;
                case "<=": return order <= 0;
                case ">": return order > 0;
                case "<": return order < 0;
                default: return order == 0;
            }
        }

        /// <summary>
        /// "true"/"false" as bool, a number as float, a quoted or bare word as string.
        /// </summary>
        private static object ParseValue(string text)
        {
            text = text.Trim();
            // Bool first, then float in the invariant culture, so "1.5" parses under any locale;
            // "\"Bob\"" becomes Bob, and a quoted number stays a string.
            if (bool.TryParse(text, out var flag))
            {
                return flag;
            }
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
            {
                return number;
            }
            return text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;
        }

        /// <summary>
        /// Splits "name op value" at the first op. The name must be one word and a word op such as
        /// "add" must stand alone, so "=" does not match "$x == 1" and "-" does not match "$x = -1".
        /// </summary>
        public static bool ParseOpVal(string expression, string op, out string name, out object value, out Type type)
        {
            name = null;
            value = null;
            type = null;
            var index = expression == null ? -1 : FindOperator(expression, op);
            // A missing operator (-1) or one at the start (0) fails.
            if (index <= 0)
            {
                return false;
            }

            var left = expression.Substring(0, index).Trim();
            var right = expression.Substring(index + op.Length).Trim();
            // A right side starting with "=" or with a lone sign means a longer operator: "$x +=
            // 2" fails for "+" but splits for "+=". A sign before a digit, as in "-1", stays part
            // of the number.
            var rightIsOperator = right.Length != 0 && (right[0] == '=' || "+-".IndexOf(right[0]) >= 0 && (right.Length == 1 || !char.IsDigit(right[1])));
            if (left.Length == 0 || right.Length == 0 || rightIsOperator || left.Any(c => char.IsWhiteSpace(c) || "=+-!<>".IndexOf(c) >= 0))
            {
                return false;
            }

            name = left;
            value = ParseValue(right);
            type = value.GetType();
            return true;
        }

        private static int FindOperator(string expression, string op)
        {
            // Symbol operators are found anywhere; a word operator needs whitespace on both sides,
            // and the +1 skips the leading one: " add " in "$x add 3" matches at 2, giving 3.
            if (op.Trim() != op || !char.IsLetter(op[0]))
            {
                return expression.IndexOf(op, StringComparison.Ordinal);
            }
            var match = Regex.Match(expression, $@"\s{Regex.Escape(op)}\s");
            return match.Success ? match.Index + 1 : -1;
        }

        public static string TokensToString(string[] tokens)
        {
            return "Tokens: " + string.Join(", ", tokens.Select(token => "'" + token + "'"));
        }

        /// <summary>
        /// True when the expression calls an evaluator that exists with a number of parameters it
        /// takes; otherwise the fault is logged.
        /// </summary>
        public static bool IsEvaluatorValid(string expression)
        {
            var match = EvaluatorCall.Match(expression);
            if (!match.Success)
            {
                Log.Error("Dialogue", $"{DialogueService.Instance.GetDebugPosition()}'{expression}' is not an evaluator call such as Subject.Function(a, b)");
                return false;
            }

            var evaluator = DialogueService.Instance.Settings.EvaluatorSettings.GetEvaluator(match.Groups[2].Value);
            if (evaluator == null)
            {
                Log.Error("Dialogue", $"{DialogueService.Instance.GetDebugPosition()}No evaluator named '{match.Groups[2].Value}'");
                return false;
            }
            if (!evaluator.IsValidParameterCount(GetParameters(match).Length))
            {
                Log.Error("Dialogue", $"{DialogueService.Instance.GetDebugPosition()}Evaluator '{evaluator.FunctionName}' takes {evaluator.MinNumOfParams} to {evaluator.MaxNumOfParams} parameters: {expression}");
                return false;
            }
            return true;
        }

        public static bool RunEvaluatorFunction(string expression)
        {
            var match = EvaluatorCall.Match(expression);
            // IsPartTrue calls this only after IsEvaluatorValid succeeded; the match and lookup
            // are not checked here.
            var evaluator = DialogueService.Instance.Settings.EvaluatorSettings.GetEvaluator(match.Groups[2].Value);
            return evaluator.Evaluate(match.Groups[1].Value, GetParameters(match));
        }

        private static string[] GetParameters(Match evaluatorCall)
        {
            // Empty entries are dropped: "Quest.Done()" gives no parameters and "a, ,b" gives "a"
            // and "b".
            return evaluatorCall.Groups[3].Value.Split(',').Select(parameter => parameter.Trim()).Where(parameter => parameter.Length != 0).ToArray();
        }

        /// <summary>
        /// Forgets how often each node was visited.
        /// </summary>
        public static void ClearStatistics()
        {
            DialogueStatistics.Clear();
        }

        /// <summary>
        /// Stores an empty visit list as the saved statistics, for a new game.
        /// </summary>
        public static void CreateAndSaveDefaultStatisticsList()
        {
            DialogueStatistics.CreateAndSaveDefault();
        }

        /// <summary>
        /// Jump is the node to go to; each choice pairs its shown text with its node.
        /// </summary>
        private class NodeResult
        {
            public string Jump;
            public readonly List<KeyValuePair<string, string>> Choices = new List<KeyValuePair<string, string>>();
        }
    }
}
