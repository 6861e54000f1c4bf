/*
 * Base for commands that act on one game item in one inventory, both named by strings. Subclasses
 * read the two fields when they run, and the virtual setters let an owner retarget the command
 * between runs.
 */
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public abstract class AbstractGameItemCommand : AbstractCommand
    {
        protected string _gameItem;
        protected string _inventory;

        public virtual void UpdateInventory(string newInventory)
        {
            _inventory = newInventory;
        }

        public virtual void UpdateGameItem(string newGameItem)
        {
            _gameItem = newGameItem;
        }

        public AbstractGameItemCommand(GameObject runOnTarget) : base(runOnTarget)
        {
        }
    }
}
