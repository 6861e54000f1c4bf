/*
 * Shows one slot of the FavoriteImages inventory, chosen by FrameIndex, as a sprite inside a frame
 * image. After game load it subscribes to inventory changes and to the Day global property, then
 * applies both once. OnDayChange hides the frame and picture when the current day allows no more
 * than FrameIndex frames. UpdateFrame loads the sprite for the item in the slot and skips the load
 * when the same item is already shown.
 */
using UnityEngine;
using RTLTMPro;
using PRIBEVAN;
using static PRIBEVAN.Dialogue;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using PRIBEVAN.Localization;
using PRIBEVAN.Commands;
using System.Linq;
using Lantaro.MyChild.Model;
using System;
using UnityEngine.Events;
using UnityEngine.Playables;
using Lantaro.MyChild;
using PRIBEVAN.Events;

namespace Lantaro.MyChild
{
    public class FavoriteImageFrame : ManagedBehaviour
    {
        [SerializeField]
        [MyChild.Navigation]
        private string _navigationName;
        [SerializeField]
        private int FrameIndex = 0;
        [SerializeField]
        private Image _image;
        [SerializeField]
        private Image _frameImage;
        private string currentImageName;
        private GameInventory _imageInventory;
        /// <summary>
        /// Looked up on first use and cached once non-null.
        /// </summary>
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

        protected override void OnStart()
        {
            base.OnStart();
            currentImageName = "";
        }

        protected override void OnGameLoaded()
        {
            base.OnStart();

            FavoriteImagesInventory.RegisterInventoryChanged(OnItemAddedToInventory);
            GlobalProperties.Register("Day", OnDayChange);
            // Applies the current day immediately; the handler ignores its property argument, so
            // null is fine here.
            OnDayChange(null);
            UpdateFrame();
        }

        private void OnDayChange(GameProperty property)
        {
            // Example: on day 100 one frame is allowed, so FrameIndex 1 is hidden and FrameIndex 0
            // shows its frame.
            if (FrameIndex >= GetNumberOfAllowedFrames())
            {
                _image.enabled = false;
                _frameImage.enabled = false;
                return;
            }
            _frameImage.enabled = true;
        }

        /// <summary>
        /// Day ranges: 0–28 gives 0, 29–145 gives 1, 146–291 gives 2, 292–311 gives 3, and 312
        /// onward gives 4; a negative day gives 1.
        /// </summary>
        private int GetNumberOfAllowedFrames() {
            int currentDay = GameTimeService.Instance.Day;
            if (currentDay < 146)
            {
                if (currentDay >=0 && currentDay < 29)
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

        private void OnItemAddedToInventory()
        {
            UpdateFrame();
        }

        private void UpdateFrame()
        {
            // An empty slot hides only the picture; the frame keeps its current state.
            if (FavoriteImagesInventory.Items.IsNullOrEmpty() || FrameIndex >= FavoriteImagesInventory.Items.Count)
            {
                _image.enabled = false;
                return;
            }

            // Same item as last time: re-enable both images without reloading the sprite.
            if (currentImageName == FavoriteImagesInventory.Items[FrameIndex].Name)
            {
                _image.enabled = true;
                _frameImage.enabled = true;
                return;
            }

            _image.enabled = true;
            _frameImage.enabled = true;

            // Drawing items use their up-close resource rather than the default one.
            if (FavoriteImagesInventory.Items[FrameIndex] is FindableDrawingItem imageItem)
            {            
                _image.sprite = SimpleResourceHandler.LoadAsset<Sprite>(imageItem.GetUpCloseImageResource(), gameObject);
            }
            else
            {
                _image.sprite = SimpleResourceHandler.LoadAsset<Sprite>(FavoriteImagesInventory.Items[FrameIndex].GetResource(), gameObject);
            }
            currentImageName = FavoriteImagesInventory.Items[FrameIndex].Name;
        }
    }
}
