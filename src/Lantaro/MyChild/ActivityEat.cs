/*
 * Drives the UI for eating a held food item: it switches between a standard, a draggable and a
 * remaining image based on the item's consumed state, and plays the item's sounds. UpdateGameItem
 * binds the item and loads its sprites. StartEatingActivity opens an attempt, which
 * FailEatingActivity or StopEatingActivity then closes; only Stop goes on to EatItem. CanEatEvent
 * is raised from the start of an attempt.
 */
using System;
using Audio;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    public class ActivityEat : ManagedBehaviour
    {
        [Tooltip("Executes when able to eat current held food")]
        public UnityEvent CanEatEvent = new UnityEvent();
        private FoodItem _foodItem;

        [SerializeField] private Image StandardImage;
        [SerializeField] private Image RemainingImage;
        [SerializeField] private Image DraggableImage;

        private string _pickUpSound;
        private string _putDownSound;
        /// <summary>
        /// True from StartEatingActivity until the first Fail or Stop call, so those two act at
        /// most once for each start.
        /// </summary>
        private bool _hasStartedActivity = false;

        /// <summary>
        /// If the item is not a FoodItem, _foodItem is left null and the method returns before any
        /// image or sound field is changed, so the sounds from the previous item stay in place.
        /// </summary>
        public void UpdateGameItem(GameItem item)
        {
            _foodItem = item as FoodItem;

            if (_foodItem == null)
            {
                Log.Error("Inventory", "ActivityEat received item " + item.Name + " to consume, but it's not FoodItem");
                return;
            }

            _pickUpSound = _foodItem.PickupSFX;
            _putDownSound = _foodItem.PutDownSFX;

            DraggableImage.enabled = !_foodItem.IsConsumed;
            RemainingImage.enabled = _foodItem.IsConsumed;
            StandardImage.enabled = !_foodItem.IsConsumed;

            // The images' current sprites are marked for unload before this item's sprites are
            // loaded into them.
            SimpleResourceHandler.MarkSpriteForImageToUnload(RemainingImage);
            SimpleResourceHandler.MarkSpriteForImageToUnload(DraggableImage);

            SimpleResourceHandler.LoadSpriteForImage(RemainingImage, _foodItem.GetRemainingResource());
            SimpleResourceHandler.LoadSpriteForImage(DraggableImage, _foodItem.DraggingResource);
        }

        public void StartEatingActivity()
        {
            _hasStartedActivity = true;
            CanEatItem();
            StandardImage.enabled = false;
            RemainingImage.enabled = true;
            // During an attempt the draggable image is shown by making its colour white rather
            // than by enabling it; Fail and Stop hide it again with Color.clear.
            DraggableImage.color = Color.white;
        }

        public void FailEatingActivity()
        {
            // If no attempt has been started, nothing changes, so repeated or stray calls are
            // ignored.
            if(!_hasStartedActivity)
                return;

            _hasStartedActivity = false;
            StandardImage.enabled = true;
            RemainingImage.enabled = false;
            DraggableImage.color = Color.clear;
        }

        public void StopEatingActivity()
        {
            if(!_hasStartedActivity)
                return;

            _hasStartedActivity = false;
            StandardImage.enabled = true;
            RemainingImage.enabled = false;
            DraggableImage.color = Color.clear;

            // Eating runs after the images are reset, so when the item ends up consumed, EatItem's
            // switch to the remaining image wins.
            EatItem();

        }

        public void CanEatItem()
        {

            if (_foodItem == null)
            {
                TryFindFoodItem();
            }

            if (_foodItem == null)
            {
                Log.Error("Activity", "Unable to eat as item is null");
                return;
            }

            // The event fires only if the child is hungry or the food may be eaten when full;
            // otherwise the method returns without notice.
            if (Restrictions.Child.Hungry() || _foodItem.CanEatWhenFull)
            {
                CanEatEvent.Invoke();
            }
        }

        /// <summary>
        /// Looks first at the ItemDisplay on StandardImage. If that gives no food, it resets and
        /// redraws the parent triple inventory display and then tries the same lookup once more.
        /// </summary>
        private void TryFindFoodItem()
        {
            if (TryGetItemFromMiddleItemDisplay())
                return;

            if (TryRefreshInventoryDisplay())
                TryGetItemFromMiddleItemDisplay();
        }
        
        /// <summary>
        /// Returns true only when _foodItem is set afterwards; a GameItem that is not food casts to
        /// null.
        /// </summary>
        private bool TryGetItemFromMiddleItemDisplay()
        {
            ItemDisplay itemDisplay = StandardImage.GetComponent<ItemDisplay>();
            if (itemDisplay != null && itemDisplay.GameItem != null)
            {
                _foodItem = itemDisplay.GameItem as FoodItem;
            }

            return _foodItem != null;
        }

        private bool TryRefreshInventoryDisplay()
        {
            ItemTripleInventoryDisplay inventoryDisplay = StandardImage.GetComponentInParent<ItemTripleInventoryDisplay>();
            if (inventoryDisplay == null)
                return false;
            
            inventoryDisplay.ResetIndex();
            inventoryDisplay.UpdateDisplay();

            return true;
        }

        public void EatItem()
        {
            if (_foodItem == null)
            {
                Log.Error("Activity", "Unable to eat as item is null");
            }
            else
            {
                // Only when Consume leaves the item consumed are the images switched and the
                // remaining sprite loaded, here through LoadAsset tied to this gameObject.
                _foodItem.Consume();

                if (_foodItem.IsConsumed)
                {
                    DraggableImage.enabled = false;
                    RemainingImage.enabled = true;
                    StandardImage.enabled = false;
                    RemainingImage.sprite = SimpleResourceHandler.LoadAsset<Sprite>(_foodItem.GetRemainingResource(), gameObject);
                }
            }
        }

        /// <summary>
        /// A null or empty sound name from the bound item plays nothing; the same applies to the
        /// put-down sound.
        /// </summary>
        public void PlayPickUpSound()
        {
            if (!String.IsNullOrEmpty(_pickUpSound))
            {
                AudioManager.Controller.PlayAudioEvent(_pickUpSound);
            }
        }

        public void PlayPutDownSound()
        {
            if (!String.IsNullOrEmpty(_putDownSound))
            {
                AudioManager.Controller.PlayAudioEvent(_putDownSound);
            }
        }
        
        /// <summary>
        /// Does nothing until an item is bound; after that it refreshes the remaining and draggable
        /// sprites for that item.
        /// </summary>
        private void OnEnable()
        {
            if (_foodItem == null)
                return;
            
            SimpleResourceHandler.MarkSpriteForImageToUnload(RemainingImage);
            SimpleResourceHandler.MarkSpriteForImageToUnload(DraggableImage);

            SimpleResourceHandler.LoadSpriteForImage(RemainingImage, _foodItem.GetRemainingResource());
            SimpleResourceHandler.LoadSpriteForImage(DraggableImage, _foodItem.DraggingResource);
        }

        public void ExternalOnEnable()
        {
            OnEnable();
        }

        /// <summary>
        /// Hides the remaining image and makes the draggable image transparent; the standard image
        /// keeps its current state.
        /// </summary>
        private void OnDisable()
        {
            RemainingImage.enabled = false;
            DraggableImage.color = Color.clear;
        }

        public void ExternalOnDisable()
        {
            OnDisable();
        }
    }
}
