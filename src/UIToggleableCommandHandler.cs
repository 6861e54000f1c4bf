/*
 * Adds two entries, keyed UI/EnableNavigationButtons and UI/DisableNavigationCommand, to the
 * toggleable base command list; both commands are created with a null argument.
 */
using System.Collections.Generic;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;

public class UIToggleableCommandHandler : AbstractToggleableCommandHandler
{
    protected override Dictionary<string, ICommand> CreateCommandList()
    {
        var commandList = base.CreateCommandList();

        commandList.Add("UI/EnableNavigationButtons", new EnableNavigationCommand(null));
        commandList.Add("UI/DisableNavigationCommand", new DisableNavigationCommand(null));

        return commandList;
    }
}
