/*
 * Adds one SwingCraftingItem to the player inventory and sets the CanPickupSwingCraftingItem
 * global property to false.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;

public class PickUpSwing : MonoBehaviour
{
    public void PickUp()
    {
        GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").AddItem("SwingCraftingItem", 1);
        GlobalProperties.Set("CanPickupSwingCraftingItem", false);
    }
}
