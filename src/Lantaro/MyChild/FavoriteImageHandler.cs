/*
 * Keeps the add and remove favorite buttons in step with the FavoriteImages inventory for one
 * image. UpdateFavoriteButton must run first, because it stores the image name that
 * AddImageToFavorites and RemoveImageFromFavorites act on. Adding is capped by the same day-based
 * frame count that FavoriteImageFrame uses, and the last stored item is evicted when the inventory
 * is full.
 */
using UnityEngine;
using UnityEngine.UI;
using PRIBEVAN;
using static PRIBEVAN.Dialogue;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
    public class FavoriteImageHandler : MonoBehaviour
    {
        [SerializeField]
        private GameObject _addFavoriteButton;
        [SerializeField]
        private GameObject _removeFavoriteButton;

        private GameInventory _imageInventory;
        private string _currentImage;

        private GameInventory FavoriteImagesInventory
        {
            get
            {
                if (_imageInventory == null)
                {
                    _imageInventory = GameRules.Get<GameInventory>(nameof(FavoriteImages));
                }
                return _imageInventory;
            }
        }

        public void UpdateFavoriteButton(string imageName)
        {
            _currentImage = imageName;

            // Decides solely from whether the inventory already holds this name.
            if (FavoriteImagesInventory.HaveItem(imageName))
            {
                UpdateUIForCurrentImage(true);
            }
            else
            {
                UpdateUIForCurrentImage(false);
            }
        }

        /// <summary>
        /// Exactly one of the two buttons is active at a time.
        /// </summary>
        private void UpdateUIForCurrentImage(bool isFavorite)
        {
            _addFavoriteButton.SetActive(!isFavorite);
            _removeFavoriteButton.SetActive(isFavorite);
        }

        public void AddImageToFavorites()
        {
            var maxFrames = GetNumberOfAllowedFrames();
            // Before day 29 no frames exist, so nothing is added and the buttons stay unchanged.
            if (maxFrames == 0)
            {
                return;
            }

            // Example: with a limit of 2 and two items stored, the item at index 1 is removed
            // before the new image is added.
            if(FavoriteImagesInventory.Items.Count >= maxFrames)
            {
                FavoriteImagesInventory.RemoveItem(FavoriteImagesInventory.Items[FavoriteImagesInventory.Items.Count - 1], false);
            }
            FavoriteImagesInventory.AddItem(_currentImage, 1, false);
            
            UpdateUIForCurrentImage(true);
        }

        public void RemoveImageFromFavorites()
        {
            FavoriteImagesInventory.RemoveItem(_currentImage, false, false);
            UpdateUIForCurrentImage(false);
        }

        /// <summary>
        /// Same thresholds as FavoriteImageFrame; keep them identical so that stored favorites
        /// match the frames that can show them.
        /// </summary>
        private int GetNumberOfAllowedFrames()
        {
            int currentDay = GameTimeService.Instance.Day;
            if (currentDay < 146)
            {
                if (currentDay >= 0 && currentDay < 29)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (currentDay < 292)
                {
                    return 2;
                }
                else if (currentDay < 312)
                {
                    return 3;
                }
                else
                {
                    return 4;
                }
            }
        }

        private string GetCurrentImageName()
        {
            return "";
        }
    }
}
