/*
 * Displays the title and body of documents stored in the "LockRoomInventory" inventory, one at a
 * time. Paging uses the base LeftShift and RightShift, each followed by a redraw. Nothing here
 * changes the inventory.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine.UI;

public class LockBoxHandler : WorkRoomHandler
{
    public Text title;
    public Text body;
    public void OnEnable()
    {
        currentGameInventory = GameRules<MyChildRules>.Get<GameInventory>("LockRoomInventory");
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
        // An out-of-range index, including an empty inventory, returns early and leaves the
        // previous text on screen.
        if (currentIndex < 0 || currentIndex >= currentGameInventory.Items.Count)
            return;
        // Items that are not a DocumentItem leave the text unchanged.
        DocumentItem documentItem = currentGameInventory.Items[currentIndex] as DocumentItem;
        if (documentItem != null)
        {
            title.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(documentItem.Title, documentItem.Name, "Title");
            body.text = GameRules<MyChildRules>.GetLocalisedGameText<GameItem>(documentItem.Body, documentItem.Name, "Body");
        }
    }
}
