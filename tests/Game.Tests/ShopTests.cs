using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.ControllerInputTests;

namespace Game.Tests
{
	/// <summary>J10: the shop's purchase button, from the shop's stock into the cart, paid in cash.</summary>
	public class ShopTests : Gameplay
	{
		public ShopTests() => NewGame();

		static GameInventory Inventory(string name) => GameRules<MyChildRules>.Get<GameInventory>(name);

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
			Assert.Equal((14, 6), (GlobalProperties.Get("Cash", 0), GlobalProperties.Get("ShoppingCart", 0)));
			Assert.Equal(dolls - 1, Inventory("ShopInventory").NumItem("Doll"));
			Assert.Equal(1, Inventory("ShoppingCartInventory").NumItem("Doll"));

			GlobalProperties.Set("Cash", 2);
			var sandwich = Button("Sandwich");
			int sandwiches = Inventory("ShopInventory").NumItem("Sandwich");
			sandwich.OnClick();
			Assert.Equal((2, 6), (GlobalProperties.Get("Cash", 0), GlobalProperties.Get("ShoppingCart", 0)));
			Assert.Equal(sandwiches, Inventory("ShopInventory").NumItem("Sandwich"));
			Assert.False(Inventory("ShoppingCartInventory").HaveItem("Sandwich"));
			Assert.True(Object.FindObjectOfType<NotePanel>().HasActivateNotification);
		}
	}
}
