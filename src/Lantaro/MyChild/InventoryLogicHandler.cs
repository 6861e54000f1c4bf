/*
 * Runs the handler's commands when an inventory meets a chosen condition and its false commands
 * otherwise. After load it checks its settings, subscribes to the inventory's change notification
 * and runs once. The current contents are applied immediately and every later change re-runs the
 * check. The condition is any item present, a named item present, or any item of a chosen type.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;


namespace Lantaro.MyChild
{

    /// <summary>
    /// This handler will perform the operations listed in the Commands if the Inventory is not empty. 
    /// Likewise, it will perform the FalseCommands if an Inventory is empty.
    /// </summary>
    public class InventoryLogicHandler : AbstractHandler
    {
        
        [Space, SerializeField, Inventory, MenuMethod("Refresh")]
        private string _inventory;

        [SerializeField]
        private InventoryLogic _inventoryLogic;

        /// <summary>
        /// Only required for HaveSpecificItem; the load check rejects an empty value in that mode.
        /// </summary>
        [Space, SerializeField, GameItem(AllowNull = true), MenuMethod("Refresh")]
        private string _item;

        [SerializeField]
        private ItemType _itemType;
       
        /// <summary>
        /// Commands invoked in list order when the inventory condition is false.
        /// </summary>
        [SerializeField]
        protected List<CommandBehaviour> FalseCommand;
        public IEnumerable<CommandBehaviour> FalseCommands => FalseCommand;

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            // Missing settings stop initialisation, so the handler is never subscribed and never
            // runs on its own.
            if (string.IsNullOrEmpty(_inventory))
            {
                Log.Error("InventoryLogicHandler " + gameObject.name + " doesn't have Inventory set. Can't initialize", null);
                return;
            }

            if (_inventoryLogic == InventoryLogic.HaveSpecificItem && string.IsNullOrEmpty(_item))
            {
                Log.Error("InventoryLogicHandler " + gameObject.name + " requires specific item but has nothing set. Can't initialize", null);
                return;
            }
            
            GameRules<MyChildRules>.Get<GameInventory>(_inventory, false).Register(OnInventoryChanged);
            OnInventoryChanged();
        }

        /// <summary>
        /// Each notification re-evaluates the condition from scratch and runs one of the two
        /// command sets.
        /// </summary>
        public void OnInventoryChanged()
        {
                Run();
        }

        /// <summary>
        /// Each inventory check returns false when the inventory cannot be found, which sends Run
        /// to the false commands.
        /// </summary>
        bool ValidInventoryAnyItem()
        {
            var inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory, false);

            if (inventory == null)
            {
                return false;
            }

            return inventory.Items.Count > 0;
        }

        bool ValidInventorySpecificItemType()
        {
            var inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory, false);

          

            if (inventory == null)
            {
                return false;
            }

            return inventory.ItemsByType(_itemType).Count > 0;
        }

        bool ValidInventorySpecificItem()
        {
            var inventory = GameRules<MyChildRules>.Get<GameInventory>(_inventory, false);

            if (inventory == null)
            {
                return false;
            }

            return inventory.HaveItem(_item);
        }

        /// <summary>
        /// Dispatches on _inventoryLogic; an unset or unknown value logs an error and counts as
        /// false. Example: HaveSpecificItemType with no items of _itemType gives false.
        /// </summary>
        bool LogicIsTrue()
        {

            if (_inventoryLogic == InventoryLogic.HaveAnyItem)
            {
                if (ValidInventoryAnyItem())
                {
                    return true;
                } 
                return false;
            }

            if (_inventoryLogic == InventoryLogic.HaveSpecificItem)
            {
                if (ValidInventorySpecificItem())
                {
                    return true;
                }

                return false;
            }

            if (_inventoryLogic == InventoryLogic.HaveSpecificItemType)
            {
                if (ValidInventorySpecificItemType())
                {
                    return true;
                }

                return false;
            }

            Log.Error("LogicHandler", "InventoryLogicHandler " + name + " didn't have any logic type set up", null);

            return false;
        }

     
        public override void Run()
        {
            if (LogicIsTrue())
            {
                base.Run();
            }
            else
            {
                RunFailed();
            }
        }

        /// <summary>
        /// The GameObject is ignored; both overloads take the same path.
        /// </summary>
        public override void Run(GameObject gameObject)
        {
           Run();
        }


        /// <summary>
        /// When CanRun returns false, none of the false commands run.
        /// </summary>
        protected virtual void RunFailed()
        {
            if (CanRun () == false)
                return;
            
            foreach (var command in FalseCommands)
            {
                InvokeCommand(command);
            }
        }

        /// <summary>
        /// Selects which check LogicIsTrue applies.
        /// </summary>
        public enum InventoryLogic
        {
            HaveAnyItem,
            HaveSpecificItem,
            HaveSpecificItemType
        }
    }
}
