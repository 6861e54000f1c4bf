/*
 * Command that asks GameManager to try the named prompt, passing true as its second argument.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    //Command
    public class RunPromptCommand : AbstractCommand
    {
        private GameObject _targetObject;
        private readonly string _promptToRun;

        public RunPromptCommand(GameObject target, string promptToRun) : base(target)
        {
            _targetObject = target;
            _promptToRun = promptToRun;
        }

        protected override void RunInternal()
        {
            Singleton<GameManager>.Instance.TryRunPrompt(_promptToRun, true);
        }
    }
}
