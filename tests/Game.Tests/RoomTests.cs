using System;
using System.IO;
using System.Linq;
using Host;
using Lantaro.MyChild;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;
using Navigation = Lantaro.MyChild.Navigation;
using Xunit;

namespace Game.Tests
{
	/// <summary>A new game's rooms: room buttons, locks, sub-rooms and the path hint.</summary>
	[Collection("Engine")]
	public class RoomTests : Gameplay
	{
		/// <summary>
		/// Rooms are checked through the global "Place" property; Shown checks the panel
		/// separately.
		/// </summary>
		static string Place => GlobalProperties.Get<string>("Place");

		/// <summary>
		/// Single throws unless exactly one panel has that name. A panel counts as shown while its
		/// alpha is above zero.
		/// </summary>
		static bool Shown(string screen) =>
			UnityEngine.Object.FindObjectsOfType<MultiScenePanel>().Single(p => p.name == screen).CanvasGroup.alpha > 0;

		[Fact]
		public void ARoomButtonMovesToItsRoomAndALockedRoomRefuses()
		{
			var host = NewGame();

			host.Enter("!press GoToKitchen");
			Assert.Equal("Kitchen", Place);
			Assert.True(Shown("Kitchen"));

			// While a room is locked, its button is not interactable and pressing it leaves Place
			// unchanged.
			ActivityService.Instance.FoundAndRunMacro("lock Bathroom");
			host.Enter("!press GoToBathroom");
			Assert.Equal("Kitchen", Place);
			Assert.False(GameObject.Find("GoToBathroom").GetComponent<Button>().IsInteractable());
			ActivityService.Instance.FoundAndRunMacro("unlock Bathroom");
			host.Enter("!press GoToBathroom");
			Assert.Equal("Bathroom", Place);
			Assert.True(Shown("Bathroom"));
		}

		[Fact]
		public void UnlockingASubRoomUnlocksItsParentAndTheWayOutFollowsTheParent()
		{
			var host = NewGame();
			// The parent is locked first, so the assertion below proves that unlocking the
			// sub-room unlocked it again.
			ActivityService.Instance.FoundAndRunMacro("lock Kitchen");
			ActivityService.Instance.FoundAndRunMacro("unlock Counter");
			Assert.True(GameRules<MyChildRules>.GetAs<INavigation, Navigation>("Kitchen").IsUnlocked());

			host.Enter("!press GoToCounter");
			// A sub-room's place is the parent's name followed by the sub-room's, e.g. "Kitchen" +
			// "Counter".
			Assert.Equal("KitchenCounter", Place);
			Assert.True(GameObject.Find("LeaveSubRoomButton").activeInHierarchy);
			ActivityService.Instance.FoundAndRunMacro("lock Kitchen");
			// Settle lets the lock reach the way-out button before its first child is checked.
			host.Settle();
			Assert.False(GameObject.Find("LeaveSubRoom").transform.GetChild(0).gameObject.activeSelf);
			ActivityService.Instance.FoundAndRunMacro("unlock Kitchen");
			host.Settle();
			host.Enter("!press LeaveSubRoomButton");
			Assert.Equal("Kitchen", Place);
		}

		[Fact]
		public void ThePathHintLightsTheNextRoomOnTheWayToTheDestination()
		{
			var host = NewGame();
			static bool Glows(string button) => GameObject.Find(button).GetComponent<NavigationIndicator>().Glow.activeSelf;

			// The destination is a sub-room two steps away. The hint names only the next step:
			// "Bathroom" from here, then "Sink" once inside.
			GlobalProperties.Set("Navigation/NavigateTo", "BathroomSink");
			Assert.Equal("Bathroom", NavigationService.Instance.NextNavigationInPath().Name);
			Assert.True(Glows("GoToBathroom"));
			Assert.False(Glows("GoToSink"));

			host.Enter("!press GoToBathroom");
			Assert.Equal("Sink", NavigationService.Instance.NextNavigationInPath().Name);
			Assert.True(Glows("GoToSink"));
			Assert.False(Glows("GoToBathroom"));
		}

		[Fact]
		public void ThePadMovesBetweenTheSubRoomsOfTheRoomItIsInSkippingALockedOneAndEntersTheChosen()
		{
			var host = NewGame();
			// Pad mode is switched on before entering Outside, so the first spot is already
			// selected there.
			ControllerSelector.instance.useController = true;
			static bool Selected(string spot) => GameObject.Find(spot + "Spot").transform.GetChild(0).gameObject.activeSelf;

			host.Enter("!press GoToOutside");
			Assert.True(Selected("GoToShop"));
			Press("RightButton");
			Assert.True(Selected("GoToSchoolRoad"));
			Assert.False(Selected("GoToShop"));

			// With SchoolYard locked, Right from SchoolRoad lands on Forest, and Left comes back
			// to SchoolRoad.
			ActivityService.Instance.FoundAndRunMacro("lock SchoolYard");
			Press("RightButton");
			Assert.True(Selected("GoToForest"));
			Press("LeftButton");
			Assert.True(Selected("GoToSchoolRoad"));

			// Enter enters the selected spot. Place is checked only after Settle.
			Press("Enter");
			host.Settle();
			Assert.Equal("SchoolRoad", Place);
		}

		[Fact]
		public void TheDeviceButtonHandsOverToThePadWhoseShoulderButtonsCycleTheHomeRooms()
		{
			var host = NewGame();
			// The device icon follows the input mode: MouseIcon is removed, not just hidden, once
			// the pad takes over.
			Assert.NotNull(GameObject.Find("MouseIcon"));
			host.Enter("!press ControllerButton");
			Assert.True(ControllerSelector.instance.useController);
			Assert.NotNull(GameObject.Find("ControllerIcon"));
			Assert.Null(GameObject.Find("MouseIcon"));

			void Shoulder(string button)
			{
				Press(button);
				host.Settle();
			}
			// Shoulder buttons cycle the home rooms: from LivingRoom, Right gives Workroom then
			// Kitchen, and Left retraces the same steps.
			Shoulder("RightNavigation");
			Assert.Equal("Workroom", Place);
			Shoulder("RightNavigation");
			Assert.Equal("Kitchen", Place);
			Shoulder("LeftNavigation");
			Assert.Equal("Workroom", Place);
			Shoulder("LeftNavigation");
			Assert.Equal("LivingRoom", Place);
		}

		[Fact]
		public void AContinuedGameSavedInTheBedroomCyclesOnFromTheBedroom()
		{
			var host = NewGame();
			host.Enter("!press GoToBedroom");
			host.Enter("!press EndDayButton");
			CloseSession();
			host = Boot("!press ContinueButton");
			Assert.Equal("Bedroom", Place);

			// The cycle starts from the restored Bedroom, not from the new-game LivingRoom. Right
			// from Bedroom gives LivingRoom.
			ControllerSelector.instance.useController = true;
			Press("RightNavigation");
			host.Settle();
			Assert.Equal("LivingRoom", Place);
		}

		[Fact]
		public void ThePadsEscapeEndsThePadScreenAPlaceOutsideOpenedAsItShowedAndGoesBackOutsideThenHome()
		{
			var host = NewGame();
			ControllerSelector.instance.useController = true;
			Assert.NotNull(GameObject.Find("RoomMovementHint"));
			host.Enter("!press GoToOutside");
			host.Enter("!press GoToLake");
			Assert.Equal("Lake", Place);
			// The room movement hint is absent outside the home rooms and returns once back in
			// LivingRoom.
			Assert.Null(GameObject.Find("RoomMovementHint"));
			Assert.True(ActivityManager.instance.currentActivity is FishingActivity { active: true });

			void Escape(string to)
			{
				Press("Escape");
				host.Settle();
				Assert.Equal(to, Place);
			}
			// Escape leaves each outdoor activity for Outside. The activity ends or is
			// deactivated, and Escape from Outside goes home.
			Escape("Outside");
			host.Enter("!press GoToForest");
			Assert.IsType<ForestItems>(ActivityManager.instance.currentActivity);
			Escape("Outside");
			Assert.False(ActivityManager.instance.currentActivity.active);
			host.Enter("!press GoToShop");
			Assert.True(ActivityManager.instance.currentActivity is ShopItems { active: true });
			Escape("Outside");
			Escape("LivingRoom");
			Assert.NotNull(GameObject.Find("RoomMovementHint"));
		}

		[Fact]
		public void ThePadsPromptInTheForestMovesBetweenTheSpotsHoldingPickupsAndItsTopButtonPicksThatOne()
		{
			var host = NewGame();
			ControllerSelector.instance.useController = true;
			host.Enter("!press GoToOutside");
			host.Enter("!press GoToForest");
			// Exactly one forest spot shows its prompt at a time; Single throws if none or several
			// do.
			static ForestItem Prompted() => UnityEngine.Object.FindObjectsOfType<ForestItem>().Single(item => item.transform.GetChild(0).gameObject.activeSelf);
			var first = Prompted();
			Assert.NotNull(first.GetComponentInChildren<ActivityPickUp>());
			Press("RightNavigation");
			var second = Prompted();
			Assert.NotSame(first, second);

			// The top button picks the prompted (second) spot only. The first keeps its pickup,
			// and the picked one adds PressedFlower1 to the inventory.
			Press("ActionTopButton");
			host.Settle();
			Assert.Null(second.GetComponentInChildren<ActivityPickUp>());
			Assert.NotNull(first.GetComponentInChildren<ActivityPickUp>());
			Assert.True(GameRules<MyChildRules>.Get<Lantaro.MyChild.Model.GameInventory>("PlayerInventory").HaveItem("PressedFlower1"));
		}

		[Fact]
		public void TheLakesJoystickAppearsWhereTheTouchGoesDownAndReportsTheDragWithinItsRadius()
		{
			var host = NewGame();
			ControllerSelector.instance.useController = false;
			host.Enter("!press GoToOutside");
			host.Enter("!press GoToLake");
			host.Enter("!press StartFishing");
			var joystick = GameObject.Find("Joystick");
			var reported = new System.Collections.Generic.List<Vector3>();
			joystick.GetComponent<VirtualJoystick>().JoystickInputEvent.AddListener(reported.Add);

			// The joystick appears where the press goes down, at (500, 300).
			Input.mousePosition = new Vector3(500, 300, 0);
			Input.SetMouseButton(0, true);
			EngineLoop.Step();
			Assert.Equal(1, joystick.GetComponent<CanvasGroup>().alpha);
			Input.mousePosition = new Vector3(550, 300, 0);
			EngineLoop.Step();
			Input.mousePosition = new Vector3(800, 300, 0);
			EngineLoop.Step();
			// Skip(1) drops the report from the press frame. A 50 px drag gives 0.5, so the radius
			// is 100. A 300 px drag is clamped to 1, and the handle stops at 100.
			Assert.Equal(new[] { new Vector3(0.5f, 0, 0), new Vector3(1, 0, 0) }, reported.Skip(1));
			Assert.Equal(new Vector2(100, 0), joystick.transform.Find("Background/Handle").GetComponent<RectTransform>().anchoredPosition);

			// Releasing hides the joystick and ends the drag.
			Input.SetMouseButton(0, false);
			EngineLoop.Step();
			Assert.Equal(0, joystick.GetComponent<CanvasGroup>().alpha);
			Assert.False(joystick.GetComponent<VirtualJoystick>().IsMovingJoystick);
		}
	}
}
