/*
 * Starts a scratch-to-color drawing activity. Run checks the wired components and that
 * DrawingsInventory holds items, then picks a drawing. That is the item of an already started
 * activity if it is a DrawingItem, otherwise a random uncolored drawing from the inventory. Its
 * color sprite and scratch surface texture are loaded into the paint card, and it is marked
 * colored right away. Run then moves to the bed navigation unless Place is already BedroomBed, and
 * runs the object, UI and navigation commands. The _initialized flag is shared by these steps, and
 * Run stops once it is false.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Commands;
using Lantaro.MyChild.Model;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;

public class ActivityDrawing : AbstractCommandHandler
{
    public GameObjectCommand gameObjectComand;

    public UICommand uiCommandColor;

    public UICommand uiCommandBW;

    public NavigationCommand navigationCommand;

    public Image colorImage;

    public Material scratchSurfaceMaterial;

    public PaintCard paintCard;

    /// <summary>
    /// Set true by CheckComponents, cleared at the start of Run and by CheckInventory.
    /// </summary>
    private bool _initialized;

    private GameInventory _drawingInventory;

    private DrawingItem _currentDrawngItem;

    public override void Run()
    {
        // Cleared first so that state from an earlier run cannot let this one proceed.
        _initialized = false;
        if (!CheckComponents())
        {
            return;
        }
        if (!CheckInventory())
        {
            return;
        }
        RefreshDrawingActivity();
        if (!_initialized)
        {
            return;
        }
        // Unless the character is already at BedroomBed, the bed navigation is unlocked and
        // switched to before the commands run.
        if (AbstractGameProperties<GlobalProperties>.Get<string>("Place") != "BedroomBed")
        {
            Lantaro.MyChild.Navigation bedNavigation = GameRules<MyChildRules>.GetAs<INavigation, Lantaro.MyChild.Navigation>
                ("Bed");
            if (bedNavigation != null)
            {
                bedNavigation.Unlock();
                bedNavigation.ChangeToNavigation();
            }
            else
            {
                Log.Error("Couldn't find bed navigation before trying to start drawing activity");
            }
        }
        gameObjectComand.Run();
        if (uiCommandColor != null)
        {
            uiCommandColor.Run();
        }
        if (uiCommandBW != null)
        {
            uiCommandBW.Run();
        }
        navigationCommand.Run();
    }

    /// <summary>
    /// uiCommandBW is not required here; Run null-checks it separately.
    /// </summary>
    private bool CheckComponents()
    {
        if (gameObjectComand == null || uiCommandColor == null || navigationCommand == null || colorImage == null ||
            paintCard == null)
        {
            Log.Error("ActivityDrawing", "Required components are not correctly set up.");
            return false;
        }
        _initialized = true;
        return true;
    }

    private bool CheckInventory()
    {
        _drawingInventory =
            GameRules<MyChildRules>.Get<GameInventory>(
                "DrawingsInventory");
        // An empty inventory stops the activity before any drawing is chosen.
        if (_drawingInventory.Items.Count == 0)
        {
            _initialized = false;
            Log.Error("ActivityDrawing", "No items available on the Drawings Inventory.");
            return false;
        }
        return true;
    }

    private void RefreshDrawingActivity()
    {
        // A drawing carried by an already started activity takes priority over a random pick.
        _currentDrawngItem = GetDrawingFromMandatoryIfAny();
        if (_currentDrawngItem == null)
        {
            _currentDrawngItem = GetRandomNonColoredDrawing();
        }
        if (_currentDrawngItem != null)
        {
            colorImage.sprite =
                SimpleResourceHandler.LoadAsset<Sprite>(_currentDrawngItem.GetColorImageResource(),
                    this.gameObject);
            paintCard.SetScratchSurfaceTexture(
                Resources.Load<Texture>(_currentDrawngItem.GetResource()));
            // Progress is reset so the new drawing starts fully unscratched.
            paintCard.ResetProgress();
        }
        // Runs right after loading, so the chosen drawing counts as colored before the player
        // scratches it; with no drawing it does nothing.
        MarkAsPainted();
    }

    private DrawingItem GetDrawingFromMandatoryIfAny()
    {
        GameItem gameItemFromStartedActivityIfAny =
               ActivityService.Instance.GetGameItemFromStartedActivityIfAny();
        if (gameItemFromStartedActivityIfAny != null)
        {
            return gameItemFromStartedActivityIfAny as DrawingItem;
        }
        return null;
    }

    private DrawingItem GetRandomNonColoredDrawing()
    {
        // Once every drawing is colored, all are reset so the cycle restarts; with three colored
        // drawings, all three become candidates again.
        if (!HasAnyNonColoredDrawings())
        {
            ResetDrawings();
        }
        List<DrawingItem> nonColoredDrawings = GetNonColoredDrawings();
        // The list can still be empty after a reset when the inventory holds no DrawingItem
        // entries at all.
        if (nonColoredDrawings.IsNullOrEmpty())
        {
            Log.Error("Unable to find any drawings which aren't colored");
            return null;
        }
        // The integer Random.Range excludes its maximum, so a count of 3 yields index 0, 1 or 2.
        return nonColoredDrawings[Random.Range(0, nonColoredDrawings.Count)];
    }

    private bool HasAnyNonColoredDrawings()
    {
        foreach (GameItem item in _drawingInventory.Items)
        {
            DrawingItem drawingItem = item as DrawingItem;
            if (drawingItem != null && !drawingItem.isColored)
            {
                return true;
            }
        }
        return false;
    }

    private void ResetDrawings()
    {
        foreach (GameItem item in _drawingInventory.Items)
        {
            DrawingItem drawingItem = item as DrawingItem;
            if (drawingItem != null)
            {
                drawingItem.isColored = false;
            }
        }
    }

    private List<DrawingItem> GetNonColoredDrawings()
    {
        List<DrawingItem> list = new List<DrawingItem>();
        foreach (GameItem item in _drawingInventory.Items)
        {
            DrawingItem drawingItem = item as DrawingItem;
            if (drawingItem != null && !drawingItem.isColored)
            {
                list.Add(drawingItem);
            }
        }
        return list;
    }

    /// <summary>
    /// Loads a drawing or a document into the scratch card. A drawing uses its color image and its
    /// resource as the surface. A document uses its unblurred resource as the color image and its
    /// resource as the surface.
    /// </summary>
    public void UpdateDrawingSprites(GameItem item)
    {
        string surfaceResource = null;
        string colorResource = null;
        if (item.ItemType == ItemType.Drawing)
        {
            DrawingItem drawingItem = item as DrawingItem;
            if (drawingItem == null)
            {
                Log.Error("GameItem",
                    "Item " + item.Name + " is set as type Drawing, but not castable to it");
                return;
            }
            colorResource = drawingItem.GetColorImageResource();
            surfaceResource = drawingItem.GetResource();
        }
        else if (item.ItemType == ItemType.Document)
        {
            DocumentItem documentItem = item as DocumentItem;
            if (documentItem == null)
            {
                Log.Error("GameItem",
                    "Item " + item.Name + " is set as type Drawing, but not castable to it");
                return;
            }
            colorResource = documentItem.ResourceNotBlurred;
            surfaceResource = documentItem.GetResource();
        }
        // Any other item type reaches this point with both resources null and ends here.
        if (string.IsNullOrEmpty(surfaceResource) || string.IsNullOrEmpty(colorResource))
        {
            Log.Error("GameItem",
                "Was unable to parse item " + item.Name + " of type " + item.ItemType.ToString() +
                " to valid scratchable source");
            return;
        }
        colorImage.sprite = SimpleResourceHandler.LoadAsset<Sprite>(colorResource, this.gameObject);
        paintCard.SetScratchSurfaceTexture(Resources.Load<Texture>(surfaceResource));
        paintCard.ResetProgress();
    }

    /// <summary>
    /// Clearing the current item afterwards makes a second call a no-op.
    /// </summary>
    public void MarkAsPainted()
    {
        if (_currentDrawngItem == null)
        {
            return;
        }
        _currentDrawngItem.isColored = true;
        _currentDrawngItem = null;
    }
}
