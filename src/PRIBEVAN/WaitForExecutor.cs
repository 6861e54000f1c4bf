using System;
using System.Collections;

namespace PRIBEVAN
{
    /// <summary>
    /// A macro that waits while its predicate holds for the macro words, before or after running.
    /// </summary>
    public class WaitForExecutor : MacroExecutor
    {
        private readonly Func<string[], bool> _waitWhile;
        private readonly bool _waitBeforeRunning;

        /// <summary>
        /// True while any waiting executor is holding its macro back.
        /// </summary>
        public static bool IsWaiting { get; private set; }

        public WaitForExecutor(string keyword, Action<string[]> action, Func<string[], bool> waitWhile, int minNumOfParams, int maxNumOfParams, bool waitBeforeRunning)
            : base(keyword, action, minNumOfParams, maxNumOfParams)
        {
            _waitWhile = waitWhile;
            _waitBeforeRunning = waitBeforeRunning;
        }

        public override IEnumerator Execute(string[] words)
        {
            if (!_waitBeforeRunning)
            {
                Run(words);
            }

            while (_waitWhile(words))
            {
                IsWaiting = true;
                yield return null;
            }
            IsWaiting = false;

            if (_waitBeforeRunning)
            {
                Run(words);
            }
        }
    }
}
