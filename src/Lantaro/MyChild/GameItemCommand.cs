/*
 * Command handler that adds game item add and remove commands for one item and inventory, and can
 * retarget its item commands at runtime.
 */
namespace Lantaro.MyChild
{
    using System.Collections.Generic;
   
    using PRIBEVAN;
    using PRIBEVAN.Commands;
    using MyChild.Model;
    using UnityEngine;

    /// <summary>
    /// Command hub for game item specific command operations.
    /// </summary>
    public class GameItemCommand : AbstractCommandHandler
    {
        [SerializeField, Header("Command Params"), GameItem]
        private string _gameItem;

        [SerializeField, Inventory]
        private string _inventory;

        /// <summary>
        /// Stores the item's name and pushes it to every AbstractGameItemCommand in CommandList,
        /// since those commands were created with the old name.
        /// </summary>
        public void UpdateGameItem(GameItem item)
        {
            _gameItem = item.Name;
            foreach (var c in CommandList.Values)
            {
                if (c is AbstractGameItemCommand command)
                {
                    command.UpdateGameItem(_gameItem);
                }
            }
        }

        protected override Dictionary<string, ICommand> CreateCommandList()
        {
            var commands = base.CreateCommandList();
            // Dictionary.Add throws if the base list already uses either key.
            commands.Add("GameItem/Add", new AddGameItem(gameObject, _gameItem, _inventory));
            commands.Add("GameItem/Remove", new RemoveGameItem(gameObject, _gameItem, _inventory));
            return commands;
        }
    }
}
