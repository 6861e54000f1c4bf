/*
 * Tests the shop's buying, returning and paying flow, both by driving a PurchaseButton directly
 * and by pressing named buttons and pad inputs in a running shop scene. The constructor starts a
 * new game for each test, and each test then reads the results from global properties, the shop,
 * cart and player inventories, and the text and active state of scene objects. The Inventory and
 * ForSale helpers re-read rules and scene state on every call, so a value read before an action
 * can be compared with one read after it.
 */
using System.Collections.Generic;
using System.Linq;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The shop's purchase button, from the shop's stock into the cart, paid in cash.</summary>
	public class ShopTests : Gameplay
	{
		public ShopTests() => NewGame();

		static GameInventory Inventory(string name) => GameRules<MyChildRules>.Get<GameInventory>(name);

		/// <summary>
		/// Builds a purchase button by hand. Cash is the currency to pay from, ShoppingCart is the
		/// running cart total, and items move from ShopInventory to ShoppingCartInventory.
		/// UpdateDisplay then binds the named item so that OnClick knows what to buy.
		/// </summary>
		static PurchaseButton Button(string item)
		{
			var go = new GameObject("Buy" + item, typeof(Button));
			var button = go.AddComponent<PurchaseButton>();
			Set(button, "_text", go.AddComponent<TMPro.TextMeshProUGUI>());
			Set(button, "_itemDisplay", new GameObject("Display", typeof(Image)).AddComponent<ItemDisplay>());
			Set(button, "fromCurrencyName", "Cash");
			Set(button, "toCurrencyName", "ShoppingCart");
			Set(button, "fromInventoryName", "ShopInventory");
			Set(button, "toInventoryName", "ShoppingCartInventory");
			button.UpdateDisplay(GameRules<MyChildRules>.Get<GameItem>(item));
			return button;
		}

		[Fact]
		public void APurchaseMovesTheItemAndItsPriceOnlyWhenTheCashCoversIt()
		{
			int dolls = Inventory("ShopInventory").NumItem("Doll");
			Button("Doll").OnClick();
			// The pair (14, 6) shows that the doll's price left Cash and was added to the
			// ShoppingCart total.
			Assert.Equal((14, 6), (GlobalProperties.Get("Cash", 0), GlobalProperties.Get("ShoppingCart", 0)));
			Assert.Equal(dolls - 1, Inventory("ShopInventory").NumItem("Doll"));
			Assert.Equal(1, Inventory("ShoppingCartInventory").NumItem("Doll"));

			GlobalProperties.Set("Cash", 2);
			// The button is built before the stock is counted, so creating it cannot affect the
			// count that the refused purchase is compared against.
			var sandwich = Button("Sandwich");
			int sandwiches = Inventory("ShopInventory").NumItem("Sandwich");
			sandwich.OnClick();
			// With only 2 in cash the sandwich is refused, so nothing moves and the cart total
			// stays at 6 from the doll. The refusal is reported through the NotePanel notification
			// instead.
			Assert.Equal((2, 6), (GlobalProperties.Get("Cash", 0), GlobalProperties.Get("ShoppingCart", 0)));
			Assert.Equal(sandwiches, Inventory("ShopInventory").NumItem("Sandwich"));
			Assert.False(Inventory("ShoppingCartInventory").HaveItem("Sandwich"));
			Assert.True(Object.FindObjectOfType<NotePanel>().HasActivateNotification);
		}

		static bool Active(string name) => GameObject.Find(name) != null;

		[Fact]
		public void AnItemInTheCartCanGoBackOrBePaidForWithTheShopsTimeAndThenIsThePlayers()
		{
			// A reply containing "can be pressed" means the button could not be pressed, because
			// the shop has not been entered yet.
			Assert.Contains("can be pressed", Enter("!press AddToCart0"));
			Enter("!press GoToOutside");
			Enter("!press GoToShop");
			var forSale = GameObject.Find("ShopSlot0").GetComponent<ItemDisplay>().GameItem;
			int cash = GlobalProperties.Get("Cash", 0);
			Assert.Equal(cash.ToString(), GameObject.Find("ShopCash").GetComponent<TMPro.TextMeshProUGUI>().text);
			Enter("!press AddToCart0");
			Assert.Equal((cash - forSale.Price).ToString(), GameObject.Find("ShopCash").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal(forSale.Name, GameObject.Find("CartSlot0").GetComponent<ItemDisplay>().GameItem.Name);
			Assert.Equal("1", GameObject.Find("CartSlot0Count").GetComponent<TMPro.TextMeshProUGUI>().text);
			Assert.Equal((cash - forSale.Price, forSale.Price), (GlobalProperties.Get("Cash", 0), GlobalProperties.Get("ShoppingCart", 0)));
			Assert.True(Active("PayButtonGlow"));

			Enter("!press ReturnItem0");
			// Returning the only cart item puts Cash back to its starting value, sets the cart
			// total to 0 and turns off the pay glow. A second return then fails because the cart
			// slot is empty.
			Assert.Equal((cash, 0, false), (GlobalProperties.Get("Cash", 0), GlobalProperties.Get("ShoppingCart", 0), Active("PayButtonGlow")));
			Assert.Contains("can be pressed", Enter("!press ReturnItem0"));
			Enter("!press PayButton");

			Enter("!press AddToCart0");
			int had = Inventory("PlayerInventory").NumItem(forSale);
			Enter("!press PayButton");
			Assert.Equal(had + 1, Inventory("PlayerInventory").NumItem(forSale));
			Assert.Empty(Inventory("ShoppingCartInventory").Items);
			Assert.Equal((cash - forSale.Price, 0, false), (GlobalProperties.Get("Cash", 0), GlobalProperties.Get("ShoppingCart", 0), Active("PayButtonGlow")));
			// A MinorPeriod of 2 is the time of day expected after the payments have used up the
			// shop's time.
			Assert.Equal(2, GameTimeService.Instance.MinorPeriod);
		}

		static string ForSale(int slot) => GameObject.Find("ShopSlot" + slot).GetComponent<ItemDisplay>().GameItem.Name;

		[Fact]
		public void ThePagesReachTheWholeStockAndASlotWithoutAnItemHasNoButton()
		{
			Enter("goto Shop");
			Enter("!option AddAllShopItems");
			var shown = new List<string>();
			// The loop presses Next after every page, including the last one. Four pages of four
			// slots therefore reach up to 16 stock kinds, and a slot is counted only while its
			// AddToCart button is active.
			for (int page = 0; page < 4; page++, Enter("!press ShopListNextButton"))
			{
				shown.AddRange(Enumerable.Range(0, 4).Where(slot => Active("AddToCart" + slot)).Select(ForSale));
			}
			// Both lists are sorted before the sequences are compared, so each kind must appear
			// exactly once across the pages: a missing kind or a duplicate fails the test.
			Assert.Equal(Inventory("ShopInventory").GetInventoryItemCount().Keys.Order(), shown.Order());
			Enter("!press ShopListPreviousButton");
			// After one step back from past the last page, slot 3 of that page holds no item and
			// has no button to press.
			Assert.Contains("can be pressed", Enter("!press AddToCart3"));
		}

		[Fact]
		public void TheCartTakesFourKindsOfItemAtMostButMoreOfAKindItHolds()
		{
			var cart = Inventory("ShoppingCartInventory");
			Enter("goto Shop");
			Enter("set Cash 100");
			for (int i = 0; i < 4; i++) Enter("!press AddToCart" + i);
			Enter("!press ShopListNextButton");
			string fifth = ForSale(0);
			Enter("!press AddToCart0");
			// After four kinds are in the cart, the fifth kind is refused and no cash is taken for
			// it. Cash therefore drops only by the sum of the four accepted prices.
			Assert.Equal((4, false, 100 - cart.Items.Sum(item => item.Price)), (cart.GetInventoryItemCount().Count, cart.HaveItem(fifth), GlobalProperties.Get("Cash", 0)));

			Enter("!press ShopListPreviousButton");
			// Finds a slot on the first page whose kind is already in the cart, to show that
			// another unit of a held kind is still accepted.
			int held = Enumerable.Range(0, 4).First(slot => cart.HaveItem(ForSale(slot)));
			string more = ForSale(held);
			Enter("!press AddToCart" + held);
			Assert.Equal(2, cart.NumItem(more));
		}

		[Fact]
		public void ThePadFillsTheCartAndAPageChangeMovesTheCartsHighlightBackToItsFirstSlotAndAnEmptySlotBuysNothing()
		{
			ControllerSelector.instance.useController = true;
			Enter("goto Shop");
			Enter("!press ShopPadButton");
			Press("ActionTopButton");
			Press("RightButton");
			Press("ActionTopButton");
			bool Selected(int slot) => GameObject.Find("CartSlot" + slot).transform.Find("CartSlot" + slot + "Selected").gameObject.activeSelf;
			// After two pad purchases the cart's highlight is on the newest slot, which is slot 1.
			Assert.Equal((false, true), (Selected(0), Selected(1)));

			Press("RightNavigation");
			Assert.Equal((true, false), (Selected(0), Selected(1)));
			Press("RightNavigation");
			// The second page change lands the pad on an empty shop slot, so pressing
			// ActionTopButton there leaves the cart at two kinds.
			Press("ActionTopButton");
			Assert.Equal(2, Inventory("ShoppingCartInventory").GetInventoryItemCount().Count);
		}

		[Fact]
		public void ThePadReturnsTheItemsOfTheHighlightedCartSlotUntilTheCartIsEmpty()
		{
			ControllerSelector.instance.useController = true;
			Enter("goto Shop");
			Enter("set Cash 100");
			Enter("!press ShopPadButton");
			Press("ActionTopButton");
			Press("ActionTopButton");
			Press("RightButton");
			Press("ActionTopButton");
			// The cart holds two units of one kind and one of another. Three ActionButton presses
			// return one unit each, so the highlight must move on to the remaining slot once its
			// own slot empties.
			for (int i = 0; i < 3; i++) Press("ActionButton");
			Assert.Empty(Inventory("ShoppingCartInventory").Items);
		}
	}
}
