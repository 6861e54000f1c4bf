/*
 * Shows pictures from the PicturesInventory in pages of four, using the inherited currentIndex as
 * the first index on the page. Every enable fetches the inventory and redraws the page. LeftShift
 * and RightShift move currentIndex by 4 and then redraw.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class PicturesHandler : WorkRoomHandler
{
    public GameObject[] pictures;
    public Image      pictureCloseUp;

    public void OnEnable()
    {
        // The inventory is fetched again on each enable, so pictures added while the panel was
        // hidden appear.
        currentGameInventory=GameRules<MyChildRules>.Get<GameInventory>("PicturesInventory");
        Initialize();
        UpdateShowing();
        CheckButtons();
        Debug.Log(currentGameInventory._itemCount);
    }

    public override void LeftShift()
    {
        if (currentIndex > 0)
        {
            // Pages step in fours from 0, so currentIndex stays a multiple of 4 and never drops
            // below 0.
            currentIndex-=4;
            CheckButtons();
            UpdateShowing();
        }
    }

    public override void RightShift()
    {
        // A next page exists only if at least one item lies beyond the current four. With 8 items,
        // index 4 cannot move to 8.
        if (currentIndex + 4 < currentGameInventory.Items.Count)
        {
            currentIndex += 4;
            CheckButtons();
            UpdateShowing();
        }
    }
    
    public override void CheckButtons()
    {
    }

    public override void UpdateShowing()
    {
        // Every slot is hidden first, so slots left over from a fuller page do not stay visible.
        ClearPictures();
        
        int lastShownIndex;
        // A page covers up to 4 entries. With 10 items, index 4 shows 4 to 7 and index 8 shows 8
        // to 9. An empty inventory shows nothing.
        if ((currentIndex + 4) <= (currentGameInventory.Items.Count - 1))
        {
            lastShownIndex = (currentIndex + 3);
        }
        else
        {
            lastShownIndex = (currentGameInventory.Items.Count - 1);
        }

        int picCounter = 0;
        for (int i = currentIndex; i <= lastShownIndex; i++)
        {
            var photoItem = currentGameInventory.Items[i] as PhotoItem;
            // Items that are not photos, or that have no resource path, are skipped without using
            // a slot. Shown pictures are therefore packed into the first slots.
            if (photoItem == null || string.IsNullOrEmpty(photoItem.GetResource())) continue;

            // The sprite is loaded by its Resources path. pictures needs at least four entries
            // because up to four slots are filled.
            pictures[picCounter].GetComponent<Image>().sprite = Resources.Load<Sprite>(photoItem.GetResource());
            pictures[picCounter].SetActive(true);
            picCounter++;
        }
    }

    private void ClearPictures()
    {
        foreach (var picture in pictures)
        {
            picture.SetActive(false);
        }
    }

    public void SetCloseUpImage(Image image)
    {
        pictureCloseUp.sprite = image.sprite;
    }
}
