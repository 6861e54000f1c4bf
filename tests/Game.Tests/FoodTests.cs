using System;
using System.IO;
using System.Reflection;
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
	public class FoodTests : IDisposable
	{
		readonly string _oldDataDir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
		readonly string _dataDir = Path.Combine(Path.GetTempPath(), "food-" + Guid.NewGuid().ToString("N"));

		public FoodTests()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
			NewGameTests.Boot("!press NewGameButton", "!press KlausButton");
		}

		public void Dispose()
		{
			NewGameTests.CloseSession();
			EngineLoop.Reset();
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", _oldDataDir);
			if (Directory.Exists(_dataDir)) Directory.Delete(_dataDir, true);
		}

		/// <summary>Sets a private serialized field as the scene file would.</summary>
		internal static void Set(object target, string field, object value) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

		internal static T Add<T>(string name) where T : Component => new GameObject(name).AddComponent<T>();

		static GameInventory Player => GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);

		/// <summary>A sub-room whose pad controller the mini-games pause, as the rooms in the scene hold, entered.</summary>
		internal static void EnterSubRoom(string room)
		{
			var go = new GameObject(room + "SubRoom");
			go.SetActive(false);
			var controller = go.AddComponent<SubRoomController>();
			Set(controller, "_roomName", room);
			Set(controller, "_onActivate", new UnityEngine.Events.UnityEvent());
			Set(controller, "_onDisable", new UnityEngine.Events.UnityEvent());
			go.SetActive(true);
			SubRoomManager.instance.ChangedPlace(room);
		}

		/// <summary>A progress bar with its fill image and one stage sprite, as the bake and craft panels hold.</summary>
		internal static ImageReplacementProgress Progress()
		{
			var progress = Add<ImageReplacementProgress>("Progress");
			Set(progress, "_fillImage", progress.gameObject.AddComponent<Image>());
			Set(progress, "Image", new System.Collections.Generic.List<Sprite> { null });
			return progress;
		}

		[Fact]
		public void EatingBakingAndCraftingChangeTheInventoryPropertiesAndTime()
		{
			ActivityService.Instance.ClearMandatoryActivities();
			var minor = GameTimeService.Instance.MinorPeriod;
			ActivityService.Instance.RunActivity("Eat");
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);

			var eat = Add<ActivityEat>("Eat");
			Set(eat, "StandardImage", Add<Image>("Standard"));
			Set(eat, "RemainingImage", Add<Image>("Remaining"));
			Set(eat, "DraggableImage", Add<Image>("Draggable"));
			var porridge = Player.GetItem("Porridge");
			var full = GlobalProperties.Get<float>("StomachFull");
			eat.UpdateGameItem(porridge);
			eat.StartEatingActivity();
			eat.StopEatingActivity();
			Assert.Equal(full + 0.3f, GlobalProperties.Get<float>("StomachFull"), 3);
			Assert.Equal("Porridge", GlobalProperties.Get<string>("LastEatenFood"));

			var bake = Add<ActivityBake>("Bake");
			Set(bake, "_imageReplacementProgress", Progress());
			Set(bake, "_particlesCommand", Add<ParticlesCommand>("Particles"));
			var display = Add<ItemDisplay>("Display");
			Set(display, "_itemName", "Oats");
			Set(bake, "_itemDisplay", display);
			TAStatsRecipeBookAchievement.instance = Add<TAStatsRecipeBookAchievement>("RecipeBook");
			var before = Player.NumItem("Porridge");
			bake.UpdateGameItem(Player.GetItem("Oats"));
			bake.UpdateBakingItems();
			Assert.False(Player.HaveItem("Oats"));
			Assert.Equal(before + 2, Player.NumItem("Porridge"));
			Assert.Equal("Porridge", GlobalProperties.Get<string>("LastBakedFood"));

			Player.AddItem("NewspaperCraftingItem");
			var craft = Add<ActivityCraft>("Craft");
			Set(craft, "_activityName", "Craft");
			Set(craft, "_imageReplacementProgress", Progress());
			craft.UpdateGameItem(Player.GetItem("NewspaperCraftingItem"));
			craft.UpdateCfartingStatus();
			Assert.Equal(minor + 2, GameTimeService.Instance.MinorPeriod);
			Assert.False(Player.HaveItem("NewspaperCraftingItem"));
			Assert.True(Player.HaveItem("PaperHat"));
		}
	}
}
