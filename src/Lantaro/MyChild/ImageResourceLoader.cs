/*
 * Loads a sprite from a resource path into an Image and shows it. Unloading clears and hides the
 * image and marks the old sprite for unload against this gameObject. Both actions are also on the
 * context menu.
 */
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ImageResourceLoader : MonoBehaviour
    {
        public Image image;

        public string resource;

        [ContextMenu("Load")]
        public void LoadImage()
        {
            image.sprite = SimpleResourceHandler.LoadAsset<Sprite>(resource, gameObject);

            image.enabled = true;
        }

        [ContextMenu("Unload")]
        public void UnloadImage()
        {
            var sprite = image.sprite;
            image.sprite = null;
            image.enabled = false;
            
            SimpleResourceHandler.MarkAssetForUnload(sprite, gameObject);
        }
    }
}
