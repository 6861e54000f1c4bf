/*
 * Shows the "PlayerInventory" count of any held game item and hides its object when none is held.
 * A null item is ignored without logging, and the previous item is kept.
 */
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;

public class UpdateGameItemCounterDisplay : ManagedBehaviour
{
    public TextMeshProUGUI portionDisplayText;
    private GameItem _gameItem;

    private void OnEnable()
    {
        UpdateDisplay();
    }

    public void UpdateGameItem(GameItem item)
    {
        if (item == null)
        {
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
        // Set before the text check, so the object shows whenever an item is held, even with no
        // text field.
        gameObject.SetActive(_gameItem != null);

        if (_gameItem == null || portionDisplayText == null)
        {
            return;
        }

        portionDisplayText.text = GameRules.Get<GameInventory>("PlayerInventory").NumItem(_gameItem).ToString();
    }
}
