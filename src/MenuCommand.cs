/*
 * A command that, when run, opens the primary menu on the serialized MenuManager.
 */
using PRIBEVAN.Commands;
using UnityEngine;

public class MenuCommand : AbstractCommandHandler
{
    public enum CommandType
    {
        OpenPrimary
    }
    [SerializeField]
    private MenuManager _manager;
    [SerializeField]
    private CommandType _commandType;
    protected override void RunInternal()
    {
        // Makes the same call whatever _commandType holds; OpenPrimary is its only value.
        _manager.OpenPrimaryMenu();
    }
}
