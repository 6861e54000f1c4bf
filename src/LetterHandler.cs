/*
 * Shows letters from the "DocumentsInventory" inventory one at a time and lets the current one be
 * moved into the "LockRoomInventory" inventory. OnEnable binds both inventories, calls the base
 * Initialize, and then renders. Paging goes through the base LeftShift and RightShift, which move
 * currentIndex. Each override then re-renders so the text follows the new index.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LetterHandler : WorkRoomHandler
{
    public Text title;
    public Text body;
    public GameObject actionButton;
    public GameObjectCommand gameObjectCommand;
    private GameInventory _archive;
    /// <summary>
    /// Runs the optional command before the inventories are bound and the first render happens.
    /// </summary>
    public void OnEnable()
    {
        if (gameObjectCommand != null)
        {
            gameObjectCommand.Run();
        }
        currentGameInventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory");
        _archive = GameRules<MyChildRules>.Get<GameInventory>("LockRoomInventory");
        Initialize();
        UpdateShowing();
    }
    public override void LeftShift()
    {
        base.LeftShift();
        UpdateShowing();
    }
    public override void RightShift()
    {
        base.RightShift();
        UpdateShowing();
    }
    public override void UpdateShowing()
    {
        // ElementAtOrDefault gives null when currentIndex is out of range, such as an empty
        // inventory. The "as" cast gives null for an item that is not a DocumentItem. Both cases
        // fall to the else branch, which clears the text.
        DocumentItem documentItem = currentGameInventory.Items.ElementAtOrDefault(currentIndex) as DocumentItem;
        if (documentItem != null)
        {
            title.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(documentItem.Title, documentItem.Name, "Title");
            body.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(documentItem.Body, documentItem.Name, "Body");
            // The button is enabled only when CanRespondTo is false.
            SetButtonState(actionButton, !documentItem.CanRespondTo);
        }
        else
        {
            title.text = "";
            body.text = "";
            SetButtonState(actionButton, state: false);
        }
    }
    private void SetButtonState(GameObject button, bool state)
    {
        // Interactability and image visibility are switched together, so a disabled button is also
        // hidden.
        button.gameObject.GetComponent<Button>().interactable = state;
        button.gameObject.GetComponent<Image>().enabled = state;
    }
    public void ArchiveLetter()
    {
        // This indexes the list directly, so an out-of-range currentIndex throws here rather than
        // being skipped.
        GameItem gameItem = currentGameInventory.Items[currentIndex];
        _archive.AddItem(gameItem);
        currentGameInventory.RemoveItem(gameItem);
    }
}
