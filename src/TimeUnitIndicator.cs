/*
 * Shows a crafting item's progress as current over total steps, and hides itself when the item is
 * removed. Items that are not a CraftingItem are logged as errors and leave the display unchanged.
 */
#pragma warning disable 0618, 0649
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class TimeUnitIndicator : ManagedBehaviour {

    public TextMeshProUGUI textContainer;

    //Keep reference to item model if need be in the future
    private CraftingItem _craftingIngredientItem;

    public void UpdateGameItem(GameItem item)
    {

        _craftingIngredientItem = item as CraftingItem;

        if (_craftingIngredientItem == null)
        {
            Log.Error("ActivityBake", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem");
            return;
        }

        // Example: step 2 of 5 shows "2/5"; the object is activated only after the text is set.
        textContainer.text = _craftingIngredientItem.GetCurrentStep().ToString() + "/" + _craftingIngredientItem.GetTotalSteps().ToString();
        gameObject.SetActive(true);
    }

    public void OnGameitemRemoved()
    {
        gameObject.SetActive(false);
    }
}
