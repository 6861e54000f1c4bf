using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Inventory;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The activity and inventory screens in "Main": a panel per startable activity that shows
	/// while it runs, the food tray (three foods at once, sliding to the next, with the portions
	/// left), a carousel of the player's items one at a time with its count, and the shop: the
	/// items for sale a page at a time with their add-to-cart buttons, the cart's four slots with
	/// their counts and return buttons, the pay button that glows while the cart holds something,
	/// and the pad's driver. Every button is named so "!press NAME" presses it.
	/// </summary>
	public partial class GameHost
	{
		/// <summary>Called by BuildMain.</summary>
		public void BuildActivityUI()
		{
			var root = new GameObject("ActivityUI");
			root.SetActive(false);
			foreach (var rule in ShippedRules("Activity").Where(rule => (string)rule.Value["$type"] == "StartableActivity"))
			{
				var panel = ActivityPanel(root, rule.Name + "Panel", rule.Name, true);
				panel.gameObject.AddComponent<ActivityIndicator>();
			}
			BuildFoodTray(root);
			BuildItemCarousel(root);
			BuildShop(root);
			root.SetActive(true);
		}

		/// <summary>A panel hidden while another activity runs, and shown only while its own runs if asked.</summary>
		static ActivityPanel ActivityPanel(GameObject parent, string name, string activity, bool showOnlyIfStarted)
		{
			var panel = Child<ActivityPanel>(parent, name);
			panel.gameObject.AddComponent<CanvasGroup>();
			panel.Activity = activity;
			panel.HideOnOtherStartedActivity = true;
			panel.ShowOnlyIfStarted = showOnlyIfStarted;
			return panel;
		}

		/// <summary>An item's picture, with the events its counters and buttons follow.</summary>
		static ItemDisplay ItemSlot(GameObject parent, string name)
		{
			var go = new GameObject(name, typeof(RectTransform), typeof(Image));
			go.transform.SetParent(parent.transform);
			var slot = go.AddComponent<ItemDisplay>();
			slot.OnItemUpdated = new GameItemEvent();
			slot.OnItemRemoved = new UnityEvent();
			return slot;
		}

		/// <summary>A display's inventory, item type, slots and paging buttons.</summary>
		static void Fill(ItemInventoryDisplay display, string inventory, ItemType type, bool loop, List<ItemDisplay> slots)
		{
			Set(display, "InventoryName", inventory);
			Set(display, "ItemType", type);
			Set(display, "_loopDisplay", loop);
			Set(display, "_itemDisplayList", slots);
			Set(display, "_previousButton", MenuButton(display.gameObject, display.name + "PreviousButton", display.Previous));
			Set(display, "_nextButton", MenuButton(display.gameObject, display.name + "NextButton", display.Next));
		}

		/// <summary>
		/// The player's food, the middle one with the portions left, and the slide that brings the
		/// next (or previous) food in before the display moves on.
		/// </summary>
		static void BuildFoodTray(GameObject root)
		{
			var tray = Child<ItemTripleInventoryDisplay>(root, "FoodTray");
			tray.PreviousItem = ItemSlot(tray.gameObject, "PreviousFood");
			tray.MiddleItem = ItemSlot(tray.gameObject, "MiddleFood");
			tray.NextItem = ItemSlot(tray.gameObject, "NextFood");
			tray.UtilityItem = ItemSlot(tray.gameObject, "UtilityFood");
			Fill(tray, "PlayerInventory", ItemType.Food, true, new List<ItemDisplay> { tray.PreviousItem, tray.MiddleItem, tray.NextItem });
			var portions = Child<UpdateFoodPortionDisplay>(tray.MiddleItem.gameObject, "Portions");
			portions.portionDisplayText = portions.gameObject.AddComponent<TextMeshProUGUI>();
			tray.MiddleItem.OnItemUpdated.AddListener(portions.UpdateGameItem);
			tray.MiddleItem.OnItemRemoved.AddListener(portions.RemoveItem);

			var places = new[] { "Left", "Middle", "Right" }.Select((place, i) =>
			{
				var spot = new GameObject(place + "Spot", typeof(RectTransform)).GetComponent<RectTransform>();
				spot.SetParent(tray.transform);
				spot.position = new Vector3(200 * i, 0, 0);
				return spot;
			}).ToArray();
			var items = new[] { tray.PreviousItem, tray.MiddleItem, tray.NextItem }.Select((item, i) =>
			{
				item.transform.position = places[i].position;
				return item.RectTransform;
			}).ToArray();
			tray.NextTween = Slide(tray, "Next", 2, places, items);
			tray.PreviousTween = Slide(tray, "Previous", -2, Enumerable.Reverse(places).ToArray(), Enumerable.Reverse(items).ToArray());
			var next = (TweenTripleDisplayNext)tray.NextTween.TweensToFire[0];
			var previous = (TweenTripleDisplayNext)tray.PreviousTween.TweensToFire[0];
			next.oppositeDirectionTween = previous;
			previous.oppositeDirectionTween = next;
		}

		/// <summary>A slide of the tray's items one place along, the spots and items given from the side they leave by.</summary>
		static TweenEventHandler Slide(ItemTripleInventoryDisplay tray, string name, int offset, RectTransform[] places, RectTransform[] items)
		{
			var handler = Child<TweenEventHandler>(tray.gameObject, name + "Slide");
			handler.PostTweenEvents = new UnityEvent();
			var tween = handler.gameObject.AddComponent<TweenTripleDisplayNext>();
			tween.inventoryDisplay = tray;
			tween.duration = 0.3f;
			tween.itemOffset = offset;
			tween.placeholderLeft = places[0];
			tween.placeholderMiddle = places[1];
			tween.placeholderRight = places[2];
			tween.leftItem = items[0];
			tween.middleItem = items[1];
			tween.rightItem = items[2];
			tween.utilityItem = tray.UtilityItem.RectTransform;
			tween.middleImage = tray.MiddleItem.Image;
			handler.TweensToFire = new List<AbstractTween> { tween };
			return handler;
		}

		/// <summary>The player's items one at a time, with how many of the one shown the player has.</summary>
		static void BuildItemCarousel(GameObject root)
		{
			var carousel = Child<ItemSingleInventoryDisplay>(root, "PlayerItems");
			var slot = ItemSlot(carousel.gameObject, "PlayerItem");
			Fill(carousel, "PlayerInventory", ItemType.Unspecified, false, new List<ItemDisplay> { slot });
			var counter = Child<UpdateGameItemCounterDisplay>(slot.gameObject, "PlayerItemCount");
			counter.portionDisplayText = counter.gameObject.AddComponent<TextMeshProUGUI>();
			slot.OnItemUpdated.AddListener(counter.UpdateGameItem);
			slot.OnItemRemoved.AddListener(counter.RemoveItem);
		}

		/// <summary>
		/// The shop, shown in the shop only and hidden while another activity runs; its pages reach
		/// every kind of item, and a slot's buttons show and buy only while it shows an item (the pad
		/// clicks the button of the slot it holds, shown or not). Buying puts an item in the cart for
		/// its price in cash (at most four kinds); returning puts it back for the cash. Paying, with
		/// something in the cart, is the shop's activity: it takes its time, then the cart's items go
		/// to the player.
		/// </summary>
		static void BuildShop(GameObject root)
		{
			var shop = ActivityPanel(root, "ShopPanel", "BuyFromShop", false);
			Set(shop.gameObject.AddComponent<PlaceEnabler>(), "_activeRoomLocation", RoomLocation.OutsideStore);
			var list = Child<ItemGroupInventoryDisplay>(shop.gameObject, "ShopList");
			var slots = Enumerable.Range(0, 4).Select(i => ItemSlot(list.gameObject, "ShopSlot" + i)).ToList();
			Fill(list, "ShopInventory", ItemType.Unspecified, true, slots);
			Set(list, "_maxPages", (ShippedRules("GameItem").Count() + 3) / 4);
			var shopItems = slots.Select(slot =>
			{
				var item = slot.gameObject.AddComponent<ShopItem>();
				var price = Purchase(slot, "Cash", "ShoppingCart", "ShopInventory", "ShoppingCartInventory");
				Set(price, "_checkIfCanAddUniqueItem", true);
				var priceTag = Child<TextMeshProUGUI>(slot.gameObject, slot.name + "Price");
				Set(price, "_text", ShownWithItem(slot, priceTag));
				Set(item, "_priceTag", priceTag.gameObject);
				Set(item, "_textMesh", priceTag);
				Set(item, "_addToCart", MenuButton(priceTag.gameObject, "AddToCart" + slot.name.Substring(8), () =>
				{
					if (priceTag.gameObject.activeSelf) price.OnClick();
				}));
				Set(item, "_actionButtonPosition", Marker(slot.gameObject, slot.name + "Selected"));
				return item;
			}).ToList();

			var cart = Child<ItemGroupInventoryDisplay>(shop.gameObject, "Cart");
			var cartSlots = Enumerable.Range(0, 4).Select(i => ItemSlot(cart.gameObject, "CartSlot" + i)).ToList();
			Fill(cart, "ShoppingCartInventory", ItemType.Unspecified, false, cartSlots);
			var toBuy = cartSlots.Select(slot =>
			{
				var item = slot.gameObject.AddComponent<ShopToBuyItem>();
				var count = Child<UpdateCartItemCountDisplay>(slot.gameObject, slot.name + "Count");
				count.portionDisplayText = count.gameObject.AddComponent<TextMeshProUGUI>();
				slot.OnItemUpdated.AddListener(count.UpdateGameItem);
				slot.OnItemRemoved.AddListener(count.RemoveItem);
				var back = Purchase(slot, "ShoppingCart", "Cash", "ShoppingCartInventory", "ShopInventory");
				Set(back, "_text", Child<TextMeshProUGUI>(slot.gameObject, slot.name + "Price"));
				Set(item, "_shopToBuyButton", ShownWithItem(slot, MenuButton(slot.gameObject, "ReturnItem" + slot.name.Substring(8), back.OnClick)));
				Set(item, "_actionButton", Marker(slot.gameObject, slot.name + "Selected"));
				return item;
			}).ToList();

			var pay = Child<ActivityButton>(shop.gameObject, "PayButton");
			var payButton = pay.gameObject.AddComponent<Button>();
			Set(pay, "_button", payButton);
			Set(pay, "activities", new List<string> { "BuyFromShop" });
			pay.OnInvalidPress = new UnityEvent();
			pay.OnValidPress = Event(() =>
			{
				var cartInventory = GameRules<MyChildRules>.Get<GameInventory>("ShoppingCartInventory");
				foreach (var bought in cartInventory.GetInventoryItemCount())
				{
					GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").AddItem(bought.Key, bought.Value);
				}
				cartInventory.RemoveAllItems();
				GlobalProperties.Set("ShoppingCart", 0);
			});
			payButton.onClick.AddListener(() =>
			{
				if (GameRules<MyChildRules>.Get<GameInventory>("ShoppingCartInventory").Items.Count > 0) pay.Run();
			});
			var glow = pay.gameObject.AddComponent<CommandIndicator>();
			Set(glow, "_indicatorSettings", ScriptableObject.CreateInstance<IndicatorSettings>());
			glow.images = new List<Image>();
			glow.Glow = Marker(pay.gameObject, "PayButtonGlow");
			cartSlots[0].OnItemUpdated.AddListener(_ => glow.SetIndicatorState(true));
			cartSlots[0].OnItemRemoved.AddListener(() => glow.SetIndicatorState(false));

			var pad = shop.gameObject.AddComponent<ShopItems>();
			Set(pad, "_onEnabled", new UnityEvent());
			Set(pad, "_onDisabled", new UnityEvent());
			Set(pad, "_shopItems", shopItems);
			Set(pad, "_shopToBuyItems", toBuy);
			Set(pad, "_rightButton", list.transform.Find("ShopListNextButton").GetComponent<Button>());
			Set(pad, "_leftButton", list.transform.Find("ShopListPreviousButton").GetComponent<Button>());
			Set(pad, "_cashButton", payButton);
			MenuButton(shop.gameObject, "ShopPadButton", () =>
			{
				if (ControllerSelector.instance.useController) pad.ActivateActivity();
			});
		}

		/// <summary>A slot's purchase of its item from one inventory into the other, paid from one currency into the other.</summary>
		static PurchaseButton Purchase(ItemDisplay slot, string fromCurrency, string toCurrency, string fromInventory, string toInventory)
		{
			var purchase = slot.gameObject.AddComponent<PurchaseButton>();
			Set(purchase, "_itemDisplay", slot);
			Set(purchase, "fromCurrencyName", fromCurrency);
			Set(purchase, "toCurrencyName", toCurrency);
			Set(purchase, "fromInventoryName", fromInventory);
			Set(purchase, "toInventoryName", toInventory);
			slot.OnItemUpdated.AddListener(purchase.UpdateDisplay);
			return purchase;
		}

		/// <summary>A part of a slot shown only while the slot shows an item.</summary>
		static T ShownWithItem<T>(ItemDisplay slot, T part) where T : Component
		{
			slot.OnItemUpdated.AddListener(_ => part.gameObject.SetActive(true));
			slot.OnItemRemoved.AddListener(() => part.gameObject.SetActive(false));
			return part;
		}

		/// <summary>An object shown to mark a selection, hidden until then.</summary>
		static GameObject Marker(GameObject parent, string name)
		{
			var marker = Part(parent.transform, name);
			marker.SetActive(false);
			return marker;
		}
	}
}
