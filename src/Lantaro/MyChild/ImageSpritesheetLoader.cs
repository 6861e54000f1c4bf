/*
 * Stores an Image's sprite as an index into a spritesheet reference loaded from Resources, so the
 * sprite can be loaded when needed and unloaded afterwards.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ImageSpritesheetLoader : MonoBehaviour
    {
        public Image image;
        public int imageIndex;

        public string resource;

        [ContextMenu("GetImageIndexAndRemoveImageSprite")]
        public void TryReplaceReferenceAutomatically()
        {
            // Converts a sprite assigned in the editor into imageIndex and clears the sprite.
            // Nothing changes if any input is missing or the sprite is not in the sheet (index
            // -1).
            if (image == null || image.sprite == null || string.IsNullOrEmpty(resource))
                return;

            var spritesheetRef = Resources.Load<ImageSpritesheetReference>(resource);
            
            int index = spritesheetRef.GetIndexFromSprite(image.sprite);
            
            if (index == -1) return;

            imageIndex = index;
            image.sprite = null;
        }
        
        [ContextMenu("Load")]
        public void LoadImage()
        {

            var spritesheetRef = Resources.Load<ImageSpritesheetReference>(resource);
            if (spritesheetRef == null)
            {
                Log.Error(("Unable to load ImageSpritesheetReference @ \"" + resource + "\""), gameObject);
                return;
            }
            image.sprite = spritesheetRef.GetSpriteAtIndex(imageIndex);
            image.enabled = true;

            // The reference asset is released once the sprite has been taken from it.
            Resources.UnloadAsset(spritesheetRef);
            spritesheetRef = null;
        }

        /// <summary>
        /// Unlike UnloadImage, this keeps the image enabled and does not unload the sprite.
        /// </summary>
        public void ClearImage()
        {
            image.sprite = null;
        }

        [ContextMenu("Unload")]
        public void UnloadImage()
        {
            var sprite = image.sprite;
            image.sprite = null;
            image.enabled = false;
            
            Resources.UnloadAsset(sprite);
        }
    }
}
