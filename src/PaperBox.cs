/*
 * Shows progress towards a newspaper crafting item from the integer global property
 * NewspaperCraftingPieces. Each change picks a sprite from _newspaperProgressSprites by count, and
 * at 3 or more pieces it shows the empty-box button and glow. EmptyPaperBox turns 3 pieces into
 * one NewspaperCraftingItem in the player inventory.
 */
using System.Collections.Generic;
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class PaperBox : ManagedBehaviour
{
    [SerializeField] private List<Sprite> _newspaperProgressSprites;
    [SerializeField] private GameObject _emptyPaperBoxButton;
    [SerializeField] private Image _boxImage;
    [SerializeField] private GameObject _paperBoxGlow;

    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();

        // If the property is missing, an error is logged and no handler is registered, so the box
        // never updates.
        if (!GlobalProperties.Contains("NewspaperCraftingPieces"))
        {
            Log.Error("Panel", "ConditionalPanel " + gameObject.name + " has invalid property NewspaperCraftingPieces");
            return;
        }
        
        GlobalProperties.Register("NewspaperCraftingPieces", PropertyChanged);
        PropertyChanged(GlobalProperties.Instance["NewspaperCraftingPieces"]);
    }

    private void PropertyChanged(GameProperty property)
    {
        int currentProgressLevel = property.Get<int>();

        // A count at or above the number of sprites leaves the current sprite in place.
        if (currentProgressLevel < _newspaperProgressSprites.Count)
        {
            ChangeImage(_newspaperProgressSprites[currentProgressLevel]);
        }

        // This only turns the button and glow on; they are turned off only by EmptyPaperBox.
        if (currentProgressLevel >= 3)
        {
            _emptyPaperBoxButton.SetActive(true);
            _paperBoxGlow.SetActive(true);
        }
    }

    public void ChangeImage(Sprite newImage)
    {
        if (_boxImage == null)
        {
            // Falls back to an Image on this GameObject when none is assigned.
            _boxImage = GetComponent<Image>();
        }

        _boxImage.sprite = newImage;
    }

    public void EmptyPaperBox()
    {
        // Each call consumes at most 3 pieces. For example, 7 pieces gives one item and leaves 4,
        // so the button stays on; 4 leaves 1, so the button and glow are hidden.
        if (GlobalProperties.Get("NewspaperCraftingPieces", 0) >= 3)
        {
            GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").AddItem("NewspaperCraftingItem", 1);
            GlobalProperties.Add("NewspaperCraftingPieces", -3);
        }

        //If still have enough newspapers to craft the mitten then leave the empty paper box button on
        if(GlobalProperties.Get("NewspaperCraftingPieces", 0) >= 3)
        {
            return;
        }
        
        _emptyPaperBoxButton.SetActive(false);
        _paperBoxGlow.SetActive(false);
    }
}
