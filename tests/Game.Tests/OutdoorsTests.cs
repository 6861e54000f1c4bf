using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The forest's swing, pushed by swipes.</summary>
	[Collection("Engine")]
	public class OutdoorsTests : MiniGameFixture
	{
		static void SwipeRight()
		{
			Input.mousePosition = new Vector3(100, 0, 0);
			Input.SetMouseButton(0, true);
			EngineLoop.Step();
			Input.mousePosition = new Vector3(300, 0, 0);
			Input.SetMouseButton(0, false);
			EngineLoop.Step();
		}

		[Fact]
		public void APickedUpForageableIsRecordedAndItsPickupLeavesTheForest()
		{
			var spot = new GameObject("FlowerSpot");
			var go = new GameObject("PickUp");
			go.transform.SetParent(spot.transform);
			go.AddComponent<Image>();
			var pickUp = go.AddComponent<ActivityPickUp>();
			Set(pickUp, "_inventoryName", "PlayerInventory");
			pickUp.UpdatePickUp(GameRules<MyChildRules>.Get<GameItem>("FlowerBouquet1"));

			pickUp.FinalizePickup();
			EngineLoop.Step();
			Assert.Equal("FlowerBouquet1", GlobalProperties.Get<string>("LastPickUpIngredient", null));
			Assert.True(spot == null);
		}

		[Fact]
		public void TheSwingTakesAPushOnlyInItsWindowAndAddsComfortForTheFirstPushes()
		{
			var go = new GameObject("Swing");
			go.SetActive(false);
			var swing = go.AddComponent<SwingActivityController>();
			var rb = Add<Rigidbody2D>("SwingBody");
			Set(swing, "_swingRb", rb);
			Set(swing, "_swingArtContainer", Add<Transform>("SwingArt"));
			Set(swing, "_swingStartButton", new GameObject("SwingStart"));
			Set(swing, "_stopActivityButton", new GameObject("StopSwing"));
			Set(swing, "_swingCanvas", Add<CanvasGroup>("SwingCanvas"));
			foreach (var name in new[] { "_goodSwingLive2DCommand", "_badSwingLive2DCommand" })
				Set(swing, name, Add<Live2DCommand>(name));
			foreach (var name in new[] { "_goodSwingAudioCommand", "_badSwingAudioCommand" })
				Set(swing, name, Add<AudioCommand>(name));
			var swipes = Add<SwipeManager>("SwipeManager");
			swipes.OnSwipeLeft = new UnityEvent();
			swipes.OnSwipeDown = new UnityEvent();
			swipes.OnSwipeRight = new UnityEvent();
			swipes.OnSwipeRight.AddListener(swing.OnSwipeRight);
			Set(swing, "_swipeManager", swipes);
			go.SetActive(true);
			EngineLoop.Step();
			var comfort = GlobalProperties.Get<float>("Comfort");

			swing.StartActivity();
			SwipeRight();
			Assert.Equal(comfort + 0.05f, GlobalProperties.Get<float>("Comfort"), 3);
			SwipeRight();
			Assert.Equal(comfort + 0.05f, GlobalProperties.Get<float>("Comfort"), 3);

			System.Threading.Thread.Sleep(600);
			rb.velocity = Vector2.zero;
			rb.transform.localRotation = Quaternion.Euler(0, 0, 40);
			SwipeRight();
			Assert.Equal(comfort + 0.05f, GlobalProperties.Get<float>("Comfort"), 3);

			System.Threading.Thread.Sleep(600);
			rb.transform.localRotation = Quaternion.identity;
			SwipeRight();
			Assert.Equal(comfort + 0.1f, GlobalProperties.Get<float>("Comfort"), 3);
		}
	}
}
