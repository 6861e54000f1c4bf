/*
 * Loads a document item's not-blurred sprite resource into the image, and marks that image's
 * sprite for unloading on request.
 */
using UnityEngine;
using UnityEngine.UI;
using Lantaro.MyChild.Model;
using TMPro;
using PRIBEVAN;

public class UpdateDocumentNonScratchedImage : MonoBehaviour
{
    public Image image;

    public void UpdatedDocumentItem(GameItem item)
    {
        DocumentItem documentItem = item as DocumentItem;

        if (documentItem == null)
        {
            // A non-document item is logged with its name and type, and the image is left as it
            // was.
            Log.Error("GameItem", "Did not receive gameitem of type DocumentItem, got " + item.Name + " of type " + item.ItemType + " instead");
            return;
        }
        SimpleResourceHandler.LoadSpriteForImage(image, documentItem.ResourceNotBlurred);
    }

    public void UnloadImage()
    {
        SimpleResourceHandler.MarkSpriteForImageToUnload(image);
    }
}
