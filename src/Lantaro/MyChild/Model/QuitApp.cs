/*
 * Command handler that adds an "ApplicationQuit" command, built with this handler's GameObject, to
 * the command list from its base class.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild.Model
{
    public class QuitApp : AbstractCommandHandler
    {
        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var commandList = base.CreateCommandList();

            commandList.Add("ApplicationQuit", new ApplicationQuitCommand(GameObject));

            return commandList;
        }
    }
}
