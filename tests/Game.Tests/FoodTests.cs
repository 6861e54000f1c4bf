/*
 * Runs eating, baking and crafting on a game prepared by the mini-game fixture, creating each
 * activity component by hand and setting its private fields before calling its public methods. The
 * first test follows one running game through all three and checks the inventory, global
 * properties and the minor time period after each. The other two drive the baking and crafting
 * screens with the pad, where the first Enter press chooses and the second acts.
 */
using System.Collections.Generic;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Eating, baking and crafting through the game's activity components in a running game.</summary>
	[Collection("Engine")]
	public class FoodTests : MiniGameFixture
	{
		/// <summary>
		/// The player inventory, looked up from the rules each time it is read.
		/// </summary>
		static GameInventory Player => GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);

		[Fact]
		public void EatingBakingAndCraftingChangeTheInventoryPropertiesAndTime()
		{
			// The minor period is read once; eating moves it to minor + 1 and crafting later to
			// minor + 2.
			var minor = GameTimeService.Instance.MinorPeriod;
			ActivityService.Instance.RunActivity("Eat");
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);

			var eat = Add<ActivityEat>("Eat");
			Set(eat, "StandardImage", Add<Image>("Standard"));
			Set(eat, "RemainingImage", Add<Image>("Remaining"));
			Set(eat, "DraggableImage", Add<Image>("Draggable"));
			var porridge = Player.GetItem("Porridge");
			var full = GlobalProperties.Get<float>("StomachFull");
			// Eating porridge from start to stop must raise StomachFull by 0.3, compared to three
			// decimals, and record porridge as the last food eaten.
			eat.UpdateGameItem(porridge);
			eat.StartEatingActivity();
			eat.StopEatingActivity();
			Assert.Equal(full + 0.3f, GlobalProperties.Get<float>("StomachFull"), 3);
			Assert.Equal("Porridge", GlobalProperties.Get<string>("LastEatenFood"));

			var bake = Add<ActivityBake>("Bake");
			Set(bake, "_imageReplacementProgress", Progress());
			Set(bake, "_particlesCommand", Add<ParticlesCommand>("Particles"));
			var display = Add<ItemDisplay>("Display");
			// The display names oats; baking them must use up every oat and add two porridge.
			Set(display, "_itemName", "Oats");
			Set(bake, "_itemDisplay", display);
			var before = Player.NumItem("Porridge");
			bake.UpdateGameItem(Player.GetItem("Oats"));
			bake.UpdateBakingItems();
			Assert.False(Player.HaveItem("Oats"));
			Assert.Equal(before + 2, Player.NumItem("Porridge"));
			Assert.Equal("Porridge", GlobalProperties.Get<string>("LastBakedFood"));

			// Any dialogue still active is cancelled before crafting begins.
			if (DialogueService.Instance.IsActive()) GConsole.Eval("canceldialogue");
			Player.AddItem("NewspaperCraftingItem");
			var craft = Add<ActivityCraft>("Craft");
			Set(craft, "_activityName", "Craft");
			Set(craft, "_imageReplacementProgress", Progress());
			craft.UpdateGameItem(Player.GetItem("NewspaperCraftingItem"));
			// Crafting turns the newspaper item into a paper hat and spends one more minor period.
			craft.UpdateCfartingStatus();
			Assert.Equal(minor + 2, GameTimeService.Instance.MinorPeriod);
			Assert.False(Player.HaveItem("NewspaperCraftingItem"));
			Assert.True(Player.HaveItem("PaperHat"));
		}

		[Fact]
		public void ThePadChoosesTheRecipeWithTheFirstEnterAndBakesOnTheNext()
		{
			// The activity manager is added only when none exists yet.
			if (ActivityManager.instance == null) Add<ActivityManager>("ActivityManager");
			ControllerSelector.instance.useController = true;
			EnterSubRoom("Counter");
			var bakeFood = Add<CraftFood>("CraftFood");
			var chosen = 0;
			var baked = 0;
			// The arrow buttons get no listener; the choose and bake buttons count their clicks.
			foreach (var (field, onClick) in new (string, UnityEngine.Events.UnityAction)[] { ("_leftArrow", null), ("_rightArrow", null), ("_chooseCraft", () => chosen++), ("_bakingButton", () => baked++) })
			{
				var button = Add<Button>(field);
				if (onClick != null) button.onClick.AddListener(onClick);
				Set(bakeFood, field, button);
			}
			bakeFood.ActivateActivity();

			// Before any press no craft action is pending.
			Assert.False(bakeFood.GetActionCrafting());
			for (var press = 0; press < 2; press++)
			{
				Press("Enter");
			}
			Assert.Equal(1, chosen);
			// After the two presses one craft action is pending: the first read gives true and the
			// next gives false, and the bake button was clicked once.
			Assert.True(bakeFood.GetActionCrafting());
			Assert.False(bakeFood.GetActionCrafting());
			Assert.Equal(1, baked);
		}

		[Fact]
		public void OnTheCraftScreenThePadChoosesWithEnterAndTheNextEnterCraftsThroughTheTapGoal()
		{
			if (ActivityManager.instance == null) Add<ActivityManager>("ActivityManager");
			ControllerSelector.instance.useController = true;
			EnterSubRoom("Workroom");
			// The empty box button starts hidden; three newspaper pieces show it, and clicking it
			// empties the box and hides it again.
			var emptyBox = Add<Button>("EmptyPaperBoxButton");
			emptyBox.gameObject.SetActive(false);
			var box = Create<PaperBox>("PaperBox", b =>
			{
				Set(b, "_newspaperProgressSprites", new List<Sprite>());
				Set(b, "_emptyPaperBoxButton", emptyBox.gameObject);
				Set(b, "_paperBoxGlow", new GameObject("PaperBoxGlow"));
			});
			emptyBox.onClick.AddListener(box.EmptyPaperBox);
			EngineLoop.Step();
			GlobalProperties.Set("NewspaperCraftingPieces", 3);
			Assert.True(emptyBox.gameObject.activeSelf);
			emptyBox.onClick.Invoke();
			Assert.False(emptyBox.gameObject.activeSelf);
			var craft = Add<ActivityCraft>("Craft");
			Set(craft, "_activityName", "Craft");
			Set(craft, "_imageReplacementProgress", Progress());
			var screen = Create<CraftActivity>("CraftActivity", c =>
			{
				Set(c, "_onEnabled", new UnityEngine.Events.UnityEvent());
				Set(c, "_onDisabled", new UnityEngine.Events.UnityEvent());
			});
			// Choosing makes the craft use the newspaper item, and the craft button runs the craft
			// status update.
			foreach (var (field, onClick) in new (string, UnityEngine.Events.UnityAction)[] {
				("_leftArrow", null), ("_rightArrow", null),
				("_chooseCraft", () => craft.UpdateGameItem(Player.GetItem("NewspaperCraftingItem"))),
				("_craftButton", craft.UpdateCfartingStatus) })
			{
				var button = Add<Button>(field);
				if (onClick != null) button.onClick.AddListener(onClick);
				Set(screen, field, button);
			}
			// A tap goal on a paper object, with empty event and restriction lists, is run before
			// the presses.
			var tap = Create<GoalActivityCommand>("TapGoal", goal =>
			{
				Set(goal, "_runCommand", "TapOnObject");
				Set(goal, "_hitTestAgainstObject", new GameObject("Paper", typeof(RectTransform)));
				foreach (var list in new[] { "ProcEvent", "SuccessRestriction", "FailureRestriction" }) Set(goal, list, new List<string>());
				Set(goal, "FailedProcCommand", new List<PRIBEVAN.Commands.CommandBehaviour>());
			});
			EngineLoop.Step();
			screen.ActivateActivity();
			tap.Run();
			var minor = GameTimeService.Instance.MinorPeriod;

			// The first Enter only chooses, so the item is still held; the second crafts it after
			// one step, spending one minor period and giving the paper hat.
			Press("Enter");
			Assert.True(Player.HaveItem("NewspaperCraftingItem"));
			Press("Enter");
			EngineLoop.Step();
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
			Assert.False(Player.HaveItem("NewspaperCraftingItem"));
			Assert.True(Player.HaveItem("PaperHat"));
		}
	}
}
