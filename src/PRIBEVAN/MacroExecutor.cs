/*
 * Pairs a keyword with its action and an allowed word-count range. A caller checks the words with
 * IsVerified, then runs Execute as a coroutine, which calls the action once and ends without
 * waiting a frame.
 */
using System;
using System.Collections;

namespace PRIBEVAN
{
    /// <summary>
    /// Runs one macro keyword. The word counts include the keyword itself, so "show Panel" has two
    /// words.
    /// </summary>
    public class MacroExecutor
    {
        private readonly Action<string[]> _action;

        public MacroExecutor(string keyword, Action<string[]> action, int minNumOfParams, int maxNumOfParams = -1)
        {
            Keyword = keyword;
            _action = action;
            MinNumOfParams = minNumOfParams;
            // A negative or omitted maximum makes the range exact: new MacroExecutor("show", a, 2)
            // accepts two words and no other count.
            MaxNumOfParams = maxNumOfParams < 0 ? minNumOfParams : maxNumOfParams;
        }

        public string Keyword { get; private set; }

        public int MinNumOfParams { get; private set; }

        public int MaxNumOfParams { get; private set; }

        public bool IsVerified(string[] words)
        {
            return words != null && words.Length >= MinNumOfParams && words.Length <= MaxNumOfParams;
        }

        public virtual IEnumerator Execute(string[] words)
        {
            _action(words);
            yield break;
        }

        protected void Run(string[] words)
        {
            _action(words);
        }
    }
}
