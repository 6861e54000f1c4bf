/*
 * Connects a findable drawing item to its on-screen image and its follow-up actions.
 * OnGameItemUpdated stores the item and loads its up-close sprite. RunDrawingDialogue and
 * AddToInventory later use that stored item and return early when it is not set. Two methods
 * toggle a global flag marking a drawing as being shown, and the loaded sprite is marked for
 * unloading when this object is destroyed.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FindableDrawingHookup : ManagedBehaviour
{   
    private FindableDrawingItem _findableDrawing;
    private Image _image;

    public UnityEvent PostDialoguEvent = new UnityEvent();

    public void OnGameItemUpdated(GameItem gameItem)
    {
        // A non-drawing item casts to null and replaces any earlier drawing, so later actions do
        // nothing.
        _findableDrawing = gameItem as FindableDrawingItem;

        if(_findableDrawing == null)
        {
            PRIBEVAN.Log.Error("GameItem", "Unable to convert " + gameItem.Name + " of type " + gameItem.ItemType + " to drawingItem");
            return;
        }
        _image = GetComponent<Image>();
        SimpleResourceHandler.LoadSpriteForImage(_image, _findableDrawing.GetUpCloseImageResource());

    }

    public void DisableNavigationWhileShowing()
    {
        GameManager.SetIsFindableDrawingBeingShown(true);
    }

    public void ReenableNavigation()
    {
        GameManager.SetIsFindableDrawingBeingShown(false);
    }

    public void RunDrawingDialogue()
    {
        if(_findableDrawing == null ||  string.IsNullOrEmpty(_findableDrawing.DialogueOnFound))
            return;

        // Records the drawing name before its dialogue runs.
        Game.Properties.Set("LastDrawingFound", _findableDrawing.Name, true);

        // During an activity the dialogue is added to the activity instead of being fired as an
        // event straight away.
        if(Singleton<ActivityService>.Instance.IsAnyActivityStarted())
            Singleton<ActivityService>.Instance.AddDialogue(_findableDrawing.DialogueOnFound);
        else
            GameEventService.Fire(_findableDrawing.DialogueOnFound, this);

        // Only reached when a dialogue ran, so the early return above also skips this event.
        PostDialoguEvent.Invoke();

    }

    public void AddToInventory()
    {
        var playerInventory = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
        if(playerInventory == null)
        {
            PRIBEVAN.Log.Error("Drawing", "Was unable to find PlayerInventory to add item");
            return;
        }
        if(_findableDrawing == null)
        {
            Debug.LogError("findable drawing is null");
            return;
        }
        // Adds a single copy under the drawing's name.
        playerInventory.AddItem(_findableDrawing.Name, 1, false);
    }

    private void OnDestroy()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(_image);
    }
}
