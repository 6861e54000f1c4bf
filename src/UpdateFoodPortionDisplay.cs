/*
 * Shows how many of the held food item the "PlayerInventory" holds, and shows 0 once the item is
 * consumed. The object is hidden while no food item is held. Non-food items are logged and leave
 * the current item in place.
 */
using Lantaro.MyChild;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpdateFoodPortionDisplay : MonoBehaviour {
    public TextMeshProUGUI portionDisplayText;

    private FoodItem _foodItem;

    private void OnEnable()
    {
        UpdateDisplay();
    }

    public void UpdateGameItem(GameItem item)
    {
        FoodItem foodItem = item as FoodItem;

        if (foodItem == null)
        {
            PRIBEVAN.Log.Error("Inventory", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem");
            return;
        }

        _foodItem = foodItem;

        UpdateDisplay();
    }

    public void RemoveItem()
    {
        _foodItem = null;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        // Activation follows the held item and is set before the text check.
        gameObject.SetActive(_foodItem != null);

        if (_foodItem == null || portionDisplayText == null)
        {
            return;
        }

        // A consumed item shows "0" without asking the inventory.
        if (_foodItem.IsConsumed == false)
        {
            portionDisplayText.text = GameRules.Get<GameInventory>("PlayerInventory").NumItem(_foodItem).ToString();
        }
        else
        {
            portionDisplayText.text = "0";
        }
    }
}
