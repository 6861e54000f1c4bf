/*
 * Keeps dialogue evaluators by their exact, case-sensitive function name; adding one under a name
 * already used replaces the earlier one.
 */
using System.Collections.Generic;
using System.Linq;

namespace PRIBEVAN
{
    public class EvaluatorSettings
    {
        private readonly Dictionary<string, DialogueEvaluator> _evaluators = new Dictionary<string, DialogueEvaluator>();

        /// <summary>
        /// A fresh array copy, so callers may keep it while evaluators change.
        /// </summary>
        public string[] Keys => _evaluators.Keys.ToArray();

        public void AddEvaluator(DialogueEvaluator evaluator)
        {
            _evaluators[evaluator.FunctionName] = evaluator;
        }

        /// <summary>
        /// Null when no evaluator has the name.
        /// </summary>
        public DialogueEvaluator GetEvaluator(string functionName)
        {
            _evaluators.TryGetValue(functionName, out var evaluator);
            return evaluator;
        }
    }
}
