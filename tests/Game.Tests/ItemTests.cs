/*
 * Tests inventories, documents, item displays and item tweens in a freshly started game. Each test
 * gets its inventories and items by rule name from the MyChildRules registry. It changes them
 * directly, through item command objects, or through console lines and button presses. It then
 * checks counts, events, display texts and object positions. Tests that look up scene objects such
 * as DocumentPile, PlayerItem or FoodTray by name depend on the scene that NewGame builds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Items added to and removed from inventories, and documents with due dates.</summary>
	public class ItemTests : Gameplay
	{
		/// <summary>
		/// xUnit runs the constructor once per fact, so every test starts from a new game with its
		/// starting inventories, including one starting document.
		/// </summary>
		public ItemTests() => NewGame();

		static GameInventory Inventory(string name) => GameRules<MyChildRules>.Get<GameInventory>(name);

		[Fact]
		public void AnItemAddedAndRemovedUpdatesItsCountItsEventsAndItsCounter()
		{
			var player = Inventory("PlayerInventory");
			// Both handlers are registered before any change, so every add and remove is recorded.
			var added = new List<string>();
			int changes = 0;
			player.RegisterItemAdded(item => added.Add(item.Name));
			player.RegisterInventoryChanged(() => changes++);
			// The counter is built on a bare GameObject and given its text component by hand,
			// because no scene supplies that field.
			var counter = new GameObject("Counter").AddComponent<UpdateGameItemCounterDisplay>();
			counter.portionDisplayText = counter.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
			counter.UpdateGameItem(GameRules<MyChildRules>.Get<GameItem>("Doll"));
			// "0" before any add shows that a new game gives the player no Doll.
			Assert.Equal("0", counter.portionDisplayText.text);

			// The same command object run twice adds two Dolls. The count text changes only after
			// the explicit UpdateDisplay call.
			var add = new AddGameItem(counter.gameObject, "Doll", "PlayerInventory");
			add.Run();
			add.Run();
			counter.UpdateDisplay();
			Assert.Equal("2", counter.portionDisplayText.text);
			Assert.Equal(new[] { "Doll", "Doll" }, added);

			new RemoveGameItem(counter.gameObject, "Doll", "PlayerInventory").Run();
			new RemoveGameItem(counter.gameObject, "Doll", "PlayerInventory").Run();
			Assert.False(player.HaveItem("Doll"));
			// Four changes means each of the two adds and the two removes raised the
			// inventory-changed event once.
			Assert.Equal(4, changes);
			// With no Doll left, RemoveItem returns false and the count does not go below zero.
			Assert.False(player.RemoveItem("Doll"));
		}

		[Fact]
		public void ADocumentIsDueOnItsDueDayAndBlocksWhatWaitsForNoDueDocuments()
		{
			var documents = GameRules<MyChildRules>.GetAs<GameInventory, DocumentInventory>("DocumentsInventory", true);
			var pile = GameObject.Find("DocumentPile").GetComponent<CanvasGroup>();
			// With the one starting document the pile is fully visible and shows 1. Removing it
			// sets alpha 0 and "0", and adding a letter shows it again, with no explicit refresh
			// in between.
			Assert.Equal((1f, "1"), (pile.alpha, pile.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
			documents.RemoveItem(documents.Items[0].Name);
			Assert.Equal((0f, "0"), (pile.alpha, pile.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
			documents.AddItem("LetterFromSchool");
			Assert.Equal((1f, "1"), (pile.alpha, pile.GetComponentInChildren<TMPro.TextMeshProUGUI>().text));
			// On the starting day the letter is not yet due, so the ActivityNoDueDocuments
			// restriction passes.
			Assert.False(documents.HaveDueDateDocuments());
			Assert.True(ActivityService.Instance.DoesRestrictionPass("ActivityNoDueDocuments"));

			// Moving the global Day to 3 makes the letter due, and the same restriction now fails.
			GlobalProperties.Set("Day", 3);
			Assert.True(documents.HaveDueDateDocuments());
			Assert.Equal("LetterFromSchool", documents.GetFirstDueDocumentName());
			Assert.False(ActivityService.Instance.DoesRestrictionPass("ActivityNoDueDocuments"));
		}

		/// <summary>The game starts with the undated adoption papers: with a cap of one, each new undated document pushes out the oldest, and the dated letter stays.</summary>
		[Fact]
		public void UndatedDocumentsBeyondTheCapMakeWayFirstInFirstOut()
		{
			var documents = GameRules<MyChildRules>.GetAs<GameInventory, DocumentInventory>("DocumentsInventory", true);
			// The cap is a private field, so reflection sets it to 1 and one extra undated
			// document already exceeds it.
			typeof(DocumentInventory).GetField("_maxNonImportant", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(documents, 1);
			documents.AddItem("LetterFromSchool");
			documents.AddItem("LebensbornPapers");
			documents.AddItem("Newspaper");

			// Trace: the starting papers count 1. The letter is dated and does not count.
			// LebensbornPapers makes 2 and evicts the starting papers. Newspaper makes 2 again and
			// evicts LebensbornPapers, which leaves the letter followed by Newspaper.
			Assert.Equal(new[] { "LetterFromSchool", "Newspaper" }, documents.Items.Select(item => item.Name));
		}

		[Fact]
		public void TheItemCarouselShowsOneItemAtATimeWithHowManyThePlayerHas()
		{
			var slot = GameObject.Find("PlayerItem").GetComponent<ItemDisplay>();
			var count = GameObject.Find("PlayerItemCount").GetComponent<TMPro.TextMeshProUGUI>();
			string first = slot.GameItem.Name;

			// The next button moves the slot to a different item, and the count text shows how
			// many of that item the player holds.
			Enter("!press PlayerItemsNextButton");
			string second = slot.GameItem.Name;
			Assert.NotEqual(first, second);
			Assert.Equal("1", count.text);

			// Adding one more of the shown item raises its count to 2 and the slot stays on that
			// item.
			Enter("add item " + second);
			Assert.Equal((second, "2"), (slot.GameItem.Name, count.text));

			// On the last item, removing it takes the carousel back to the first item.
			var player = Inventory("PlayerInventory");
			while (slot.GameItem != player.SortedItems.Last()) Enter("!press PlayerItemsNextButton");
			// The loop compares by reference with SortedItems.Last(), so the carousel steps
			// through the inventory's sorted order.
			string last = slot.GameItem.Name;
			while (player.HaveItem(last)) Enter("remove item " + last);
			// The image stays enabled, so the slot is not left empty when the item it showed is
			// gone.
			Assert.Equal((true, first), (slot.Image.enabled, slot.GameItem.Name));
		}

		[Fact]
		public void TheCraftingItemShownCountsItsStepsDoneAndGoesWhenThePlayerHasNone()
		{
			Enter("add item NewspaperCraftingItem");
			var item = (CraftingItem)Inventory("PlayerInventory").GetItem("NewspaperCraftingItem");
			// The search includes inactive objects because the indicator is hidden whenever the
			// player has no crafting item.
			var steps = Object.FindObjectOfType<TimeUnitIndicator>(true).gameObject;
			// The text has the form "done/total": a freshly added item reads "0/" followed by its
			// step count.
			Assert.Equal((true, "0/" + item.GetTotalSteps()), (steps.activeSelf, steps.GetComponent<TMPro.TextMeshProUGUI>().text));

			Enter("remove item NewspaperCraftingItem");
			Assert.False(steps.activeSelf);
		}

		[Fact]
		public void APickedUpThingAndAFishedBootFlyByTheScreensMiddleOutOfSightThenAreBackInPlaceForTheirCommands()
		{
			var mushroom = Add<Transform>("Mushroom");
			var pickUp = Create<TweenPickUpItem>("PickUpTween", tween => tween.bakeTarget = mushroom);
			var boot = Add<Transform>("Boot");
			var bin = Add<Transform>("Bin");
			// The bin is placed at x -400, to the left of both items, which start at x 200.
			bin.position = new Vector3(-400, 0, 0);
			var garbage = Create<TweenGetGarbage>("GarbageTween", tween =>
			{
				tween.garbageTarget = boot;
				// _animationTarget is private, so the base class Set helper fills it.
				Set(tween, "_animationTarget", bin);
			});
			boot.position = mushroom.position = new Vector3(200, 200, 0);
			int done = 0;
			pickUp.RunTween(() => done++);
			garbage.RunTween(() => done++);

			EngineLoop.RunFrames(10);
			Assert.Equal(0, done);
			// After ten frames both tweens are still running. Each item has moved left of its
			// start, x below 200, without reaching or passing 0.
			Assert.InRange(mushroom.position.x, 1, 199);
			Assert.InRange(boot.position.x, 1, 199);
			// RunUntilIdle is bounded by five seconds. Each completion callback has then run once,
			// and both transforms are back at their start position with unit scale.
			EngineLoop.RunUntilIdle(5f);
			Assert.Equal(2, done);
			Assert.Equal((new Vector3(200, 200, 0), Vector3.one), (mushroom.position, mushroom.localScale));
			Assert.Equal((new Vector3(200, 200, 0), Vector3.one), (boot.position, boot.localScale));
		}

		[Fact]
		public void TheFoodTraySlidesTheNextFoodToTheMiddleAndShowsItsPortions()
		{
			Enter("add item Sandwich");
			Enter("add item Cake");
			var tray = GameObject.Find("FoodTray").GetComponent<ItemTripleInventoryDisplay>();
			var portions = GameObject.Find("Portions").GetComponent<TMPro.TextMeshProUGUI>();
			string[] Shown() => new[] { tray.PreviousItem, tray.MiddleItem, tray.NextItem }.Select(display => display.GameItem.Name).ToArray();
			var before = Shown();
			// Sandwich and Cake join the starting Porridge and fill the three slots. The names are
			// sorted before comparing because the tray's starting order is not checked.
			Assert.Equal(new[] { "Cake", "Porridge", "Sandwich" }, before.OrderBy(name => name));

			Enter("!press FoodTrayNextButton");
			// Next rotates the tray left: the middle becomes the previous, the next becomes the
			// middle, and the old previous wraps round to the next.
			Assert.Equal(new[] { before[1], before[2], before[0] }, Shown());
			// The slide brought the food after the next in from the right, and put the items back in their places.
			Assert.Equal(before[0], tray.UtilityItem.GameItem.Name);
			Assert.Equal(GameObject.Find("MiddleSpot").transform.position, tray.MiddleItem.transform.position);
			Assert.True(tray.MiddleItem.Image.enabled);
			// The middle is now before[2], and the portions text shows the player's count of that
			// food.
			Assert.Equal(Inventory("PlayerInventory").NumItem(before[2]).ToString(), portions.text);

			Enter("!press FoodTrayPreviousButton");
			Assert.Equal(before, Shown());

			// Controller mode lets the pad button and the Rewired stick drive the tray.
			ControllerSelector.instance.useController = true;
			Enter("!press FoodPadButton");
			var stick = Rewired.ReInput.players.GetPlayer(0);
			float start = tray.MiddleItem.RectTransform.anchoredPosition.x;
			stick.SetAxis("UIHorizontal", 1f);
			EngineLoop.Step();
			stick.SetAxis("UIHorizontal", 0f);
			// One frame of full right stick drags the middle food right. Its own image is hidden
			// and the separate DraggedFood image is shown while it is dragged.
			Assert.True(tray.MiddleItem.RectTransform.anchoredPosition.x > start);
			Assert.Equal((false, true), (tray.MiddleItem.Image.enabled, GameObject.Find("DraggedFood").GetComponent<UnityEngine.UI.Image>().enabled));
			Press("RightButton");
			Host.Settle();
			// RightButton followed by Settle finishes the drag as one Next step and restores the
			// middle image.
			Assert.Equal(new[] { before[1], before[2], before[0] }, Shown());
			Assert.True(tray.MiddleItem.Image.enabled);

			// The third food in the middle eaten up, the tray goes back to the first of the two left.
			Enter("!press FoodTrayNextButton");
			while (Inventory("PlayerInventory").HaveItem(before[0])) Enter("remove item " + before[0]);
			// Trace: after Next the tray shows [b2, b0, b1] with b0 in the middle. Once all of b0
			// is removed, two foods remain, so both the previous and the next slot show b2 around
			// b1.
			Assert.Equal(new[] { before[2], before[1], before[2] }, Shown());
		}
	}
}
