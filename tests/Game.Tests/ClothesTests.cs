/*
 * Drives clothes and hair in a running game. The first test builds the clothing UI by hand: an
 * ActivityChangeClothes whose images are assigned by name, and a SelectClothes whose start and
 * finish drag events call that change's StartActivity and StopActivity. Pad axis input drags the
 * item, and LastClothingEquipped is written only when Enter finishes the drag. The test then
 * changes clothes through an activity button and checks that the scarf reaches the Live2D model.
 * The other tests put the flag on and off from the console and cycle hair styles with the comb.
 */
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using Rewired;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Changing clothes by the pad's drag and combing the hair in a running game.</summary>
	[Collection("Engine")]
	public class ClothesTests : MiniGameFixture
	{
		[Fact]
		public void ClothesAreEquippedOnlyWhenThePadsDragFinishes()
		{
			// Adds an ActivityManager only when none is registered, since the code reads it
			// through its static instance.
			if (ActivityManager.instance == null) Add<ActivityManager>("ActivityManager");
			ControllerSelector.instance.useController = true;
			EnterSubRoom("Closet");
			var change = Add<ActivityChangeClothes>("ChangeClothes");
			var standard = Add<Image>("Standard");
			var draggable = Add<Image>("Draggable");
			Set(change, "StandardImage", standard);
			Set(change, "RemainingImage", Add<Image>("Remaining"));
			Set(change, "DraggableImage", draggable);
			change.UpdateGameItem(GameRules<MyChildRules>.Get<GameItem>("RedClothes"));

			var select = Add<SelectClothes>("SelectClothes");
			Set(select, "_leftArrow", Add<Button>("Left"));
			Set(select, "_rightArrow", Add<Button>("Right"));
			Set(select, "_draggableObject", Add<RectTransform>("Dragged"));
			Set(select, "_normalImageRectTransform", Add<RectTransform>("Normal"));
			Set(select, "_speed", 100f);
			var start = new UnityEvent();
			start.AddListener(change.StartActivity);
			var finish = new UnityEvent();
			finish.AddListener(change.StopActivity);
			Set(select, "_onStartDrag", start);
			Set(select, "_onFinishDrag", finish);
			select.ActivateActivity();
			// On Rewired's player 0, three frames of holding the axis right move the dragged
			// object right and hide the standard image, but nothing is equipped yet.
			var pad = ReInput.players.GetPlayer(0);
			var before = GlobalProperties.Get<string>("LastClothingEquipped", null);

			pad.SetAxis("UIHorizontal", 1f);
			EngineLoop.RunFrames(3);
			pad.SetAxis("UIHorizontal", 0f);
			Assert.False(standard.enabled);
			// _draggableObject is read by reflection because it is a non-public instance field.
			Assert.True(((RectTransform)select.GetType().GetField("_draggableObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(select)).anchoredPosition.x > 0);
			Assert.Equal(before, GlobalProperties.Get<string>("LastClothingEquipped", null));

			// Enter fires the finish event and so StopActivity: the standard image shows again and
			// RedClothes is recorded as equipped.
			Press("Enter");
			Assert.True(standard.enabled);
			Assert.Equal("RedClothes", GlobalProperties.Get<string>("LastClothingEquipped", null));

			var player = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
			var clothes = Add<ActivityClothes>("Clothes");
			clothes.UpdateGameItem(player.GetItem("StandardClothes"));
			// The button's valid press calls ChangeClothes, which equips the item the clothes
			// component holds, StandardClothes.
			var button = Add<ActivityButton>("ChangeClothesButton");
			Set(button, "activities", new System.Collections.Generic.List<string> { "ChangeClothes" });
			button.OnValidPress = new UnityEvent();
			button.OnValidPress.AddListener(clothes.ChangeClothes);
			button.Run();
			Assert.Equal("StandardClothes", GlobalProperties.Get<string>("LastClothingEquipped", null));

			// With a scarf in the inventory and the season set to autumn, the model's PARAM_SCARF
			// is 1 once 20 frames have run.
			player.AddItem("Scarf");
			GlobalProperties.Set("Season", Season.Autumn);
			EngineLoop.RunFrames(20);
			Assert.Equal(1f, Live2DManager.Instance.Live2DController.GetModel().Params["PARAM_SCARF"]);
		}

		/// <summary>The flag moves no part of the child's model, yet is put on and taken off.</summary>
		[Fact]
		public void TheFlagIsPutOnAndTakenOffFromTheConsole()
		{
			// Equipping and unequipping are checked only through the two restrictions they
			// satisfy.
			Enter("equip Flag");
			Assert.True(ActivityService.Instance.DoesRestrictionPass("ChildWearingFlag"));
			Enter("unequip Flag");
			Assert.True(ActivityService.Instance.DoesRestrictionPass("ChildNotWearingFlag"));
		}

		[Fact]
		public void CombingSkipsTheGlassesAndHatStylesTheInventoryLacks()
		{
			var comb = Add<ActivityComb>("Comb");
			// Starting from NormalHair without glasses, combing keeps NormalHair. With Glasses
			// added, it moves to HairVariety4, and the next comb returns to NormalHair with
			// PARAM_HAIR04 at 0 and hair physics on.
			GlobalProperties.Set("LastHairStyleEquipped", "NormalHair", true);

			comb.CombHair();
			Assert.Equal("NormalHair", GlobalProperties.Get<string>("LastHairStyleEquipped", null));
			GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false).AddItem("Glasses");
			comb.CombHair();
			Assert.Equal("HairVariety4", GlobalProperties.Get<string>("LastHairStyleEquipped", null));
			comb.CombHair();
			Assert.Equal("NormalHair", GlobalProperties.Get<string>("LastHairStyleEquipped", null));
			var model = Live2DManager.Instance.Live2DController.GetModel();
			Assert.Equal((0f, true), (model.Params["PARAM_HAIR04"], model.HairPhysics));
		}
	}
}
