using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIBEVAN
{
    /// <summary>
    /// The node coroutines by tag keyword: a node tagged "MAIL MailPanel" runs the coroutine added
    /// under "MAIL".
    /// </summary>
    public class CoroutineSettings
    {
        private static readonly Regex Markup = new Regex(@"<<.*?>>|\[\[.*?\]\]|#\S+|//.*$", RegexOptions.Multiline);

        private readonly Dictionary<string, AbstractDialogueCoroutine> _coroutines = new Dictionary<string, AbstractDialogueCoroutine>();

        public void AddCoroutine(string keyword, AbstractDialogueCoroutine coroutine)
        {
            _coroutines[keyword] = coroutine;
        }

        /// <summary>
        /// Null when the node has no tags or its first tag word has no coroutine.
        /// </summary>
        public AbstractDialogueCoroutine GetCoroutine(Node node)
        {
            if (string.IsNullOrWhiteSpace(node.tag))
            {
                return null;
            }
            _coroutines.TryGetValue(node.tag.Trim().Split(' ')[0], out var coroutine);
            return coroutine;
        }

        /// <summary>
        /// The text of a node body without commands, links, hashtags and comments, one line per
        /// remaining text line.
        /// </summary>
        public string ExtractRawContent(string text)
        {
            var lines = Markup.Replace(text ?? string.Empty, string.Empty).Split('\n')
                .Select(line => line.Trim()).Where(line => line.Length != 0);
            return string.Join("\n", lines);
        }
    }
}
