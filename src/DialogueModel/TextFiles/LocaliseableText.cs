using System;

namespace DialogueModel.TextFiles
{
    /// <summary>
    /// A rule text to be translated: the rule and field it belongs to, the text, and the longest
    /// translation that fits where it is shown.
    /// </summary>
    public class LocaliseableText
    {
        public string Field { get; private set; }

        public string RuleName { get; private set; }

        public string Text { get; private set; }

        public int MaxLength { get; private set; }

        public Type RuleType { get; private set; }

        public static LocaliseableText Create(string field, string ruleName, string text, int maxLength, Type ruleType = null)
        {
            return new LocaliseableText
            {
                Field = field,
                RuleName = ruleName,
                Text = text,
                MaxLength = maxLength,
                RuleType = ruleType
            };
        }
    }
}
