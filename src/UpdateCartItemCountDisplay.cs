/*
 * Shows how many of the held item the "ShoppingCartInventory" contains, and hides its game object
 * while no item is held.
 */
using Lantaro.MyChild;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpdateCartItemCountDisplay : MonoBehaviour
{
    public TextMeshProUGUI portionDisplayText;

    private GameItem _gameItem;

    private void OnEnable()
    {
        // Refreshes the count each time the object is shown; with no item, this hides the object
        // again.
        UpdateDisplay();
    }

    public void UpdateGameItem(GameItem item)
    {
        if (item == null)
        {
            PRIBEVAN.Log.Error("Inventory", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem");
            return;
        }

        _gameItem = item;

        UpdateDisplay();
    }

    public void RemoveItem()
    {
        _gameItem = null;
        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        // Activation is set before the text check, so a missing text field still leaves the object
        // shown when an item is held.
        gameObject.SetActive(_gameItem != null);

        if (_gameItem == null || portionDisplayText == null)
        {
            return;
        }

        portionDisplayText.text = GameRules.Get<GameInventory>("ShoppingCartInventory").NumItem(_gameItem).ToString();
    }
}
