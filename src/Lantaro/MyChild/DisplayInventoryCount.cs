/*
 * Shows the item count of a named inventory in a text field and, if configured, hides the canvas
 * group by zeroing its alpha while the count is zero. On game load it looks up the inventory,
 * registers for updates and renders once at once; an unknown name is logged and nothing is
 * registered.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class DisplayInventoryCount : ManagedBehaviour
	{
		[SerializeField]
		private bool _disableGUIWhenEmpty;

		public CanvasGroup canvas;
		public TextMeshProUGUI textCount;

		[Inventory]
		public string InventoryName;
		private GameInventory _inventory;

		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			if (!GameRules<MyChildRules>.Contains<GameInventory>(InventoryName))
			{
				Log.Error("Inventory name " + InventoryName + " is invalid, can't update display count", this);
				return;
			}

			_inventory = GameRules<MyChildRules>.Get<GameInventory>(InventoryName);

			_inventory.Register(OnInventoryUpdated);

			if (canvas == null && textCount != null)
			{
				canvas = textCount.GetComponentInParent<CanvasGroup>();
			}

			OnInventoryUpdated();
		}

		private void OnInventoryUpdated()
		{
			var count = _inventory.Items.Count;
			textCount.text = count.ToString();

			if (_disableGUIWhenEmpty && canvas != null)
			{
				if (count != 0)
				{
					canvas.alpha = 1;
				}
				else
				{
					canvas.alpha = 0;
				}
			}
		}

	}
}
