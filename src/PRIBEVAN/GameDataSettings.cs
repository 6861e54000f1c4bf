using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIBEVAN
{
    /// <summary>
    /// The game data placeholders of dialogue and UI text by prefix character: "&amp;Cash" is
    /// replaced by the replacer added under '&amp;', "%Key:Parameter" asks the '%' replacer for a
    /// parameter of Key.
    /// </summary>
    public class GameDataSettings
    {
        private readonly Dictionary<char, DataReplacer> _replacers = new Dictionary<char, DataReplacer>();

        public char[] Keys => _replacers.Keys.ToArray();

        public void AddDataReplacer(char prefix, DataReplacer replacer)
        {
            _replacers[prefix] = replacer;
        }

        public void AddDataReplacer(char prefix, Func<string, string> replacer)
        {
            AddDataReplacer(prefix, new DataReplacer(replacer));
        }

        public string Replace(string text)
        {
            if (string.IsNullOrEmpty(text) || _replacers.Count == 0)
            {
                return text;
            }

            var prefixes = Regex.Escape(new string(Keys));
            return Regex.Replace(text, $@"([{prefixes}])([A-Za-z0-9_/]+)(?::([A-Za-z0-9_]+))?",
                match => _replacers[match.Groups[1].Value[0]].Replace(match.Groups[2].Value, match.Groups[3].Value));
        }
    }
}
