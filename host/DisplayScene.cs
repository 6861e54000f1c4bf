using System.Collections.Generic;
using _jalbeRen.TACoreUtils.Achievements;
using Lantaro.MyChild;
using Lantaro.MyChild.Inventory;
using Lantaro.MyChild.Model;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The displays in "Main" that follow the game's properties and inventories: the food tray's
	/// pad driver (the shoulders page, the stick drags the middle food; "FoodPadButton" hands it
	/// the pad while a pad is in use), the player's crafting items one at a time with the steps
	/// done of the one shown, the cash on the shop's panel, the count of the documents on the
	/// workroom's pile (hidden while there are none), the screen's middle and the upper panel's
	/// inventory button that picked-up and fished things fly to, and the garden seen through the
	/// window, its picture and its backdrop (loaded from the resources) swapped for the season's;
	/// and the stats overlay, built once at boot.
	/// </summary>
	public partial class GameHost
	{
		/// <summary>Called by BuildMain, after the activity screens.</summary>
		void BuildDisplays()
		{
			var cash = Child<DisplayProperty>(GameObject.Find("ShopPanel"), "ShopCash");
			Set(cash, "_buttonStatePropertyName", "Cash");
			cash.textField = cash.gameObject.AddComponent<TextMeshProUGUI>();

			var tray = GameObject.Find("FoodTray").GetComponent<ItemTripleInventoryDisplay>();
			var pad = tray.gameObject.AddComponent<SelectFood>();
			Set(pad, "_onEnabled", new UnityEvent());
			Set(pad, "_onDisabled", new UnityEvent());
			Set(pad, "_leftArrow", tray.transform.Find("FoodTrayPreviousButton").GetComponent<Button>());
			Set(pad, "_rightArrow", tray.transform.Find("FoodTrayNextButton").GetComponent<Button>());
			Set(pad, "_draggableObject", tray.MiddleItem.RectTransform);
			Set(pad, "_speed", 400f);
			Set(pad, "_normalImage", tray.MiddleItem.Image);
			var dragged = Child<Image>(tray.MiddleItem.gameObject, "DraggedFood");
			dragged.enabled = false;
			Set(pad, "_dragImage", dragged);
			MenuButton(tray.gameObject, "FoodPadButton", () =>
			{
				if (ControllerSelector.instance.useController) pad.ActivateActivity();
			});

			var crafts = Child<ItemSingleInventoryDisplay>(tray.transform.parent.gameObject, "CraftingItems");
			var craft = ItemSlot(crafts.gameObject, "CraftingItem");
			var steps = Child<TimeUnitIndicator>(craft.gameObject, "CraftingSteps");
			craft.OnItemUpdated.AddListener(steps.UpdateGameItem);
			craft.OnItemRemoved.AddListener(steps.OnGameitemRemoved);
			steps.textContainer = steps.gameObject.AddComponent<TextMeshProUGUI>();
			Fill(crafts, "PlayerInventory", ItemType.Crafting, false, new List<ItemDisplay> { craft });

			var pile = new GameObject("DocumentPile").AddComponent<CanvasGroup>();
			var documents = Child<DisplayInventoryCount>(pile.gameObject, "DocumentCount");
			Set(documents, "_disableGUIWhenEmpty", true);
			documents.InventoryName = "DocumentsInventory";
			documents.textCount = documents.gameObject.AddComponent<TextMeshProUGUI>();

			foreach (var (name, position) in new[] { ("AnimationTargetMiddle", Vector3.zero), ("AnimationTargetButton", new Vector3(800, 450, 0)) })
			{
				var target = Child<TweenTarget>(GameObject.Find("UpperPanel"), name);
				Set(target, "_name", name);
				target.transform.position = position;
			}

			var window = new GameObject("GardenWindow");
			var garden = Child<SeasonImageSwapper>(window, "GardenView");
			garden.image = garden.gameObject.AddComponent<Image>();
			var backdrop = Child<SeasonResourceLoader>(window, "GardenBackdrop");
			backdrop.image = backdrop.gameObject.AddComponent<Image>();
			foreach (var season in new[] { "Autumn", "Spring", "Summer", "Winter" })
			{
				Set(garden, "_" + season.ToLowerInvariant() + "Sprite", new Sprite { name = season + "Garden" });
				Set(backdrop, "_" + season.ToLowerInvariant() + "Resource", "Assets/Art/Resources/Garden/" + season + ".png");
			}
		}

		/// <summary>
		/// The stats overlay, kept across scenes: "StatsButton" opens its panel, whose text (each
		/// stat's progress) is printed as it opens, and closes it.
		/// </summary>
		void BuildStatsOverlay()
		{
			var go = new GameObject("AchievementTracker");
			go.SetActive(false);
			var tracker = go.AddComponent<AchievementTracker>();
			tracker.statText = Child<TextMeshProUGUI>(go, "StatsPanel");
			tracker.statView = tracker.statText.gameObject;
			tracker.tAStatsManagerBase = TAStatsManagerBase.Instance;
			MenuButton(go, "StatsButton", tracker.ShowStats, () =>
			{
				if (tracker.statView.activeSelf) _printer("[StatsPanel]\n" + tracker.statText.text);
			});
			go.SetActive(true);
		}
	}
}
