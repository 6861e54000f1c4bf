/*
 * Gates a handler's normal run on an inventory check. Run asks RestrictionPasses and either
 * continues with the base run or invokes every configured fallback command, provided CanRun allows
 * it. Subclasses can override either the check or the failure path.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class InventoryRestrictionsHandler : AbstractHandler
{
    [SerializeField]
    protected List<CommandBehaviour> FalseCommand = default;

    [Inventory]
    [SerializeField]
    private string InventoryRule = default;

    [SerializeField]
    private ItemType specificType = default;

    [Tooltip("Used in conjuction of Specific Type to check for multiple item types")]
    [SerializeField]
    private ItemType secondarySpecificType = default;

    public IEnumerable<CommandBehaviour> FalseCommands => FalseCommand;

    public override void Run()
    {
        if(RestrictionPasses())
        {
            base.Run();
        }
        else
        {
            RunFailed();
        }
    }

    protected virtual bool RestrictionPasses()
    {
        var inventory = GameRules.Get<GameInventory>(InventoryRule, false);

        // A missing inventory fails the check.
        if(inventory is null)
        {
            return false;
        }

        // With no type set, any item passes. With only the first type set, only that type counts.
        // With both set, an item of either type is enough.
        if(specificType == ItemType.Unspecified)
        {
            return inventory.Items.Count > 0;
        }

        if(secondarySpecificType == ItemType.Unspecified)
        {
            return inventory.ItemsByType(specificType).Count > 0;
        }

        return inventory.ItemsByType(specificType).Count > 0 || inventory.ItemsByType(secondarySpecificType).Count > 0;
    }

    protected virtual void RunFailed()
    {
        if(!CanRun())
        {
            return;
        }

        // Each fallback command runs in list order.
        foreach (var c in FalseCommands)
        {
            InvokeCommand(c);
        }
    }
}
