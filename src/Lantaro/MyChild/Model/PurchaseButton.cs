/*
 * Buys one game item on click. The price moves from one global currency property to another, and
 * the item moves from a source inventory to a target inventory. Run checks the balance first and,
 * when enabled, a limit on how many distinct items the target may hold. A failed check plays the
 * refusal sound and returns before anything changes. The item is taken from the linked item
 * display when the game loads and can be replaced through UpdateDisplay.
 */
using UnityEngine;
using TMPro;
using PRIBEVAN;
using PRIBEVAN.Commands;

namespace Lantaro.MyChild.Model
{
    public class PurchaseButton : RestrictedAbstractButton
    {
        #region Enums

        public enum ButtonState
        {
            Active,
            Denied,
            Inactive,
            Disabled
        }

        #endregion
        private void InitialiseNavigation()
        {
        }

        #region Components

        [SerializeField]
        private TextMeshProUGUI _text;
        [SerializeField]
        private ItemDisplay _itemDisplay;

        #endregion
        #region Properties

        [Space]
        [SerializeField, GlobalProperty(typeof(int))]
        private string fromCurrencyName;

        [SerializeField, GlobalProperty(typeof(int))]
        private string toCurrencyName;

        [Space]
        [SerializeField, Inventory]
        private string fromInventoryName;

        [SerializeField, Inventory]
        private string toInventoryName;

        /// <summary>
        /// Maximum number of distinct item names in the target inventory, checked only when
        /// _checkIfCanAddUniqueItem is set.
        /// </summary>
        [SerializeField]
        private int _maxUniqueItemsAllowedAtTargetInventory = 4; //MAGIC

        [Space]
        [SerializeField]
        private bool _checkIfCanAddUniqueItem;

        [Space]
        [SerializeField]
        private AudioCommand _canBuySound;
        [SerializeField]
        private AudioCommand _canNotBuySound;

        #endregion
        private GameItem _gameItem;

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
            _gameItem = _itemDisplay.GameItem;
        }

        [ContextMenu("Update display from Rule")]
        public void UpdateDisplay(GameItem item)
        {
            _gameItem = item;
            _text.text = _gameItem.Price.ToString();
        }

        protected override void OnRegister()
        {
            base.OnRegister();
            Game.Register(this);
        }

        void Update()
        {
        }

        public void OnClick()
        {
            Run();
        }

        #region Restricted Command

        /// <summary>
        /// A balance equal to the price counts as enough, so a price of 10 with 10 in the currency
        /// passes.
        /// </summary>
        private bool CanAffordItem(GameProperty currencyProperty)
        {
            return currencyProperty.Get<int>() >= _gameItem.Price;
        }

        private void PromptCantBuyItem()
        {
            // Only the affordability failure shows this note; a failed unique-item check just
            // plays the sound.
            Game.Find<NotePanel>().QueueNotification<NoteNotification>("NotEnoughMoney"); //MAGIC
        }

        private void PlayCantBuySound()
        {
            if (_canNotBuySound)
                _canNotBuySound.Run();
        }

        /// <summary>
        /// Passes while the target holds fewer distinct names than the limit, or when the item is
        /// already there. With a limit of 4 and four kinds held, a fifth kind is refused, but
        /// another unit of a kind already held is allowed.
        /// </summary>
        private bool CanAddItem()
        {
            var targetItemCounts = GameRules<MyChildRules>.Get<GameInventory>(toInventoryName).GetInventoryItemCount();
            
            return targetItemCounts.Keys.Count < _maxUniqueItemsAllowedAtTargetInventory || targetItemCounts.ContainsKey(_gameItem.Name);
        }

        #endregion

        public override void Run()
        {
            var fromCurrencyProp = GlobalProperties.Instance[fromCurrencyName];

            if (!CanAffordItem(fromCurrencyProp))
            {
                PromptCantBuyItem();
                PlayCantBuySound();
                return;
            }

            if (_checkIfCanAddUniqueItem && !CanAddItem())
            {
                PlayCantBuySound();
                return;
            }

            var targetInventory = GameRules<MyChildRules>.Get<GameInventory>(toInventoryName);
            var sourceInventory = GameRules<MyChildRules>.Get<GameInventory>(fromInventoryName);

            var targetInventoryCopy = targetInventory.GetInventoryItemCount();           

            // Currency moves before the inventories: the source loses the price and the target
            // currency gains the same amount.
            fromCurrencyProp.Add(-(_gameItem.Price));
            GlobalProperties.Instance[toCurrencyName].Add(_gameItem.Price);

            if (_canBuySound)
            {
                _canBuySound.Run();
            }

            GameItem item = _gameItem;

            sourceInventory.RemoveItem(item);
            // Exactly one unit is added to the target after it is removed from the source.
            targetInventory.AddItem(item, 1);
        }
    }
}
