using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class RemoveGameItem : AbstractGameItemCommand
    {
        public RemoveGameItem(GameObject target, string gameItem, string inventory) : base(target)
        {
            _gameItem = gameItem;
            _inventory = inventory;
        }

        protected override void RunInternal()
        {
            // Looked up on each run, like AddGameItem.
            var tabInventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory);
            // Removes the item with no quantity given.
            tabInventory.RemoveItem(_gameItem);
        }
    }
}
