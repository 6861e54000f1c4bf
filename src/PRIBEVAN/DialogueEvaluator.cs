using System;

namespace PRIBEVAN
{
    /// <summary>
    /// A named check that dialogue runs as "Subject.Function(param, ...)", for example
    /// "Shop.HasItem(Apple)". The function reads SubjectID and Parameters.
    /// </summary>
    public class DialogueEvaluator
    {
        private readonly Func<DialogueEvaluator, bool> _function;

        public DialogueEvaluator(string functionName, Func<DialogueEvaluator, bool> function, int minNumOfParams = 0, int maxNumOfParams = -1)
        {
            FunctionName = functionName;
            _function = function;
            MinNumOfParams = minNumOfParams;
            MaxNumOfParams = maxNumOfParams < 0 ? minNumOfParams : maxNumOfParams;
        }

        public string FunctionName { get; private set; }

        public int MinNumOfParams { get; private set; }

        public int MaxNumOfParams { get; private set; }

        public string SubjectID { get; private set; }

        public string[] Parameters { get; private set; }

        public bool IsValidParameterCount(int count)
        {
            return count >= MinNumOfParams && count <= MaxNumOfParams;
        }

        /// <summary>
        /// False, with an error, when the number of parameters is outside the evaluator's range.
        /// </summary>
        public bool Evaluate(string subjectID, string[] parameters)
        {
            if (!IsValidParameterCount(parameters.Length))
            {
                Log.Error("Dialogue", $"{DialogueService.Instance.GetDebugPosition()}Evaluator '{FunctionName}' takes {MinNumOfParams} to {MaxNumOfParams} parameters but got {parameters.Length}");
                return false;
            }

            SubjectID = subjectID;
            Parameters = parameters;
            return _function(this);
        }
    }
}
