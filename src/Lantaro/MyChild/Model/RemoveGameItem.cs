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
            // Removes the item with no quantity given.
            GameRules<MyChildRules>.Get<GameInventory>(_inventory).RemoveItem(_gameItem);
        }
    }
}
