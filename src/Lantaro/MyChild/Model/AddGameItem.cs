using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
    public class AddGameItem : AbstractGameItemCommand
    {
        public AddGameItem(GameObject target, string gameItem, string inventory) : base(target)
        {
            _gameItem = gameItem;
            _inventory = inventory;
        }

        protected override void RunInternal()
        {
            // The inventory is looked up by name on every run, so renaming it through
            // UpdateInventory takes effect on the next run.
            // Adds a single unit per run.
            GameRules<MyChildRules>.Get<GameInventory>(_inventory).AddItem(_gameItem, 1);
        }
    }
}
