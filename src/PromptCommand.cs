/*
 * Extends the base command list with a Run prompt entry, which is built from this GameObject and
 * the serialized prompt name.
 */
using System.Collections.Generic;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using UnityEngine;

public class PromptCommand : AbstractCommandHandler
{
    [SerializeField]
    private string _promptToRun = default;

    protected override Dictionary<string, ICommand> CreateCommandList()
    {
        var commandList = base.CreateCommandList();

        commandList.Add("Run prompt", new RunPromptCommand(GameObject, _promptToRun));

        return commandList;
    }
}
