/*
 * Command handler that adds Lock and Unlock commands for its serialized navigation target to the
 * base command list.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using UnityEngine;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Command hub for navigation specific command operations.
    /// </summary>
    public class NavigationCommand : AbstractCommandHandler
    {
        [SerializeField, Navigation]
        private string navigation;

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var commands = base.CreateCommandList();
            // Both commands get the navigation value current when the list is created;
            // Dictionary.Add throws on a duplicate key.
            commands.Add("Lock", new LockNavigationCommand(GameObject, navigation));
            commands.Add("Unlock", new UnlockNavigationCommand(GameObject, navigation));
            return commands;
        }
    }
}
