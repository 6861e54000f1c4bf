/*
 * Tests the lake's fishing mini-game at three levels: a full catch in the lake scene with the pad,
 * the bobber component's boot-or-fish odds, and the fishing panel's private loot and reward
 * choice. Lake builds a fishing controller on its own canvas and fills its private fields by
 * reflection while the object is inactive, so everything is wired before it is enabled and its
 * startup runs. Get and Call read private fields and call private methods by name, and seeded
 * random draws keep the weighted picks repeatable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using _jalbeRen.TACoreUtils.FileUtils;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Reward = FishingActivityController.FishingReward;
using RewardType = FishingActivityController.FishingRewardType;

namespace Game.Tests
{
	/// <summary>The lake's fishing game: catch progress, the floater's splash, the weighted loot, the treasure block and the rod on the pad's stick.</summary>
	[Collection("Engine")]
	public class FishingTests : MiniGameFixture
	{
		/// <summary>
		/// Creates a named child under the parent and returns the requested component, adding it
		/// unless the object already has one.
		/// </summary>
		static T Child<T>(Transform parent, string name) where T : Component
		{
			var go = new GameObject(name);
			go.transform.SetParent(parent);
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}

		/// <summary>The fishing panel as the lake scene holds it: rod, floater, fish, line, joystick and loot.</summary>
		static FishingActivityController Lake(List<Reward> loot)
		{
			var canvas = new GameObject("LakeCanvas").AddComponent<Canvas>().transform;
			var joystick = Child<RectTransform>(canvas, "Joystick").gameObject;
			joystick.AddComponent<CanvasGroup>();
			var stick = joystick.AddComponent<VirtualJoystick>();
			Set(stick, "background", Child<RectTransform>(joystick.transform, "Background"));
			Set(stick, "handle", Child<RectTransform>(joystick.transform, "Handle"));
			var go = new GameObject("Fishing");
			// The object stays inactive while its references are set, and is enabled only at the
			// end, followed by one engine step.
			go.SetActive(false);
			go.transform.SetParent(canvas);
			var lake = go.AddComponent<FishingActivityController>();
			Set(lake, "_joystick", stick);
			// Each listed reference gets its own UI child on the canvas, so the controller can
			// move and show them independently.
			foreach (var name in new[] { "_floater", "_fishingRod", "_fish", "_fishingLine", "_fishCaughtImage", "_cancelActivityButton" })
				Set(lake, name, Child<RectTransform>(canvas, name).gameObject);
			foreach (var name in new[] { "_tweenTransformMiddle", "_tweenTransformCorner", "_tweenTransformGarbageEnd" })
				Set(lake, name, Child<Transform>(canvas, name));
			lake.MaxPositionX = Child<Transform>(canvas, "MaxX");
			lake.MaxPositionY = Child<Transform>(canvas, "MaxY");
			lake.MinPositionY = Child<Transform>(canvas, "MinY");
			lake.PlayArea = Child<RectTransform>(canvas, "PlayArea");
			((GameObject)Get(lake, "_fishCaughtImage")).AddComponent<Image>();
			((GameObject)Get(lake, "_floater")).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
			((GameObject)Get(lake, "_fish")).GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
			// The fish is given the play area to move within, and the controller is given the same
			// fish behaviour.
			var fishAI = ((GameObject)Get(lake, "_fish")).AddComponent<FishAI>();
			fishAI.movementArea = lake.PlayArea;
			Set(lake, "_fishAI", fishAI);
			Set(lake, "_allActivitiesPanel", Child<BasicPanel>(canvas, "AllActivities"));
			Set(lake, "_floaterAnimator", Child<Animator>(canvas, "FloaterAnimator"));
			Set(lake, "_onFinishFishing", new UnityEvent());
			// The loot list passed in replaces the controller's own, so each test decides what can
			// be caught.
			Set(lake, "_lootList", loot);
			lake.waterEffect = new GameObject("WaterSplash");
			foreach (var ring in new[] { "Ring", "Splash" }) Child<CanvasGroup>(lake.waterEffect.transform, ring);
			// The floater's ripple animation is pointed back at this controller.
			Set(((GameObject)Get(lake, "_floater")).AddComponent<FloaterRippleAnimation>(), "_fishingActivityController", lake);
			go.SetActive(true);
			EngineLoop.Step();
			return lake;
		}

		/// <summary>
		/// A missing field makes GetField return null, and the call then throws; the same holds for
		/// Call with a missing method.
		/// </summary>
		static object Get(object target, string field) =>
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

		static object Call(object target, string method, params object[] args) =>
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);

		/// <summary>
		/// Weights are relative: rewards weighted 3 and 1 are expected about 3 times in 4 and 1
		/// time in 4.
		/// </summary>
		static Reward Loot(string item, RewardType type, float weight) => new Reward { ItemName = item, RewardType = type, LootProbability = weight };

		[Fact]
		public void HoldingTheFloaterOverTheFishCatchesItIntoTheInventoryAndSpendsTime()
		{
			// Pad control is switched on before the scene is entered.
			ControllerSelector.instance.useController = true;
			Enter("goto Lake");
			var lake = UnityEngine.Object.FindObjectOfType<FishingActivityController>();
			// The minor period and the stored achievement count are read first so the catch can be
			// checked as adding exactly one to each.
			var minor = GameTimeService.Instance.MinorPeriod;
			var caught = TAFileUtils.Instance.GetInt("TAFishingAchievement", 0);
			// Seed 1 makes the fish's moves and the loot draw repeatable.
			UnityEngine.Random.InitState(1);
			Enter("!press StartFishing");

			// The ripple adds one child at the floater's position; after the catch the count must
			// be back at this value.
			var children = lake.transform.childCount;
			var floater = ((GameObject)Get(lake, "_floater")).transform;
			floater.GetComponent<FloaterRippleAnimation>().PlayRippleAnimation();
			Assert.Equal(floater.position, lake.transform.GetChild(children).position);
			// 120 frames hold the floater in place long enough to catch, then the loop settles
			// with 10 as its limit.
			EngineLoop.RunFrames(120);
			EngineLoop.RunUntilIdle(10f);

			var player = GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false);
			var fished = GlobalProperties.Get<string>("LastItemFished", null);
			Assert.Contains(fished, new[] { "Fish", "Newspaper", "Glasses" });
			// The newspaper is the only one of the three catches expected not to be in the
			// inventory afterwards.
			Assert.Equal(fished != "Newspaper", player.HaveItem(fished));
			Assert.Equal(0, lake.CatchingProgress);
			Assert.Equal(children, lake.transform.childCount);
			Assert.Equal(caught + 1, TAFileUtils.Instance.GetInt("TAFishingAchievement", 0));
			Assert.Equal(minor + 1, GameTimeService.Instance.MinorPeriod);
			Assert.Contains("> Look what we caught, mother!", Output.ToString());
			Assert.False(GlobalProperties.Get<bool>("FirstTimeFishing"));
		}

		[Fact]
		public void TheBobbersCatchIsABootUntilTheOddsRiseAndAFishResetsThem()
		{
			// Initial odds 0 with an increment of 1 make the catches alternate: the first is a
			// shoe, the raised odds give a fish, and the fish resets the odds so the third is a
			// shoe again.
			GlobalProperties.Set("InitialCatchFishPercentage", 0f, true);
			GlobalProperties.Set("IncrementalCatchFishPercentage", 1f, true);
			var go = new GameObject("Bobber");
			go.SetActive(false);
			var fishing = go.AddComponent<ActivityFishing>();
			var bob = Add<TweenDuckBobbing>("Dupp");
			Set(bob, "target", Add<Transform>("Floater"));
			Set(bob, "direction", new Vector3(0, 10, 0));
			Set(bob, "duration", 3f);
			bob.OnTweenStarted = new UnityEvent();
			var bobbing = Add<TweenCommand>("Bobbing");
			bobbing.TweensToFire = new List<AbstractTween> { bob };
			Set(fishing, "_tweenCommand", bobbing);
			Set(fishing, "_DuppTweener", bob);
			foreach (var (obj, tween) in new[] { ("_fishObject", "_fishTweenCommand"), ("_garbageObject", "_garbageTweenCommand") })
			{
				Set(fishing, obj, new GameObject(obj));
				var command = Add<TweenCommand>(tween);
				command.TweensToFire = new List<AbstractTween>();
				Set(fishing, tween, command);
			}
			// The disable-self reference only needs some command object, so an audio command fills
			// it.
			Set(fishing, "_disableSelfCommand", Add<PRIBEVAN.Commands.AudioCommand>("DisableSelf"));
			fishing.OnFailedFishing = new UnityEvent();
			var failed = 0;
			fishing.OnFailedFishing.AddListener(() => failed++);
			go.SetActive(true);
			EngineLoop.Step();

			// Finalizing before the activity is set active counts as one failed fishing; later
			// catches add no failures, as the final count stays 1.
			fishing.FinalizeFishing();
			Assert.Equal(1, failed);
			fishing.SetActive(true);
			string Catch()
			{
				// Steps until the bobbing tween plays, at most 200 steps, then finalizes the catch
				// and reads the item recorded as last fished.
				for (var i = 0; i < 200 && !bob.IsPlaying(); i++) EngineLoop.Step();
				fishing.FinalizeFishing();
				return GlobalProperties.Get<string>("LastItemFished", null);
			}
			Assert.Equal("FishedShoe", Catch());
			Assert.Equal("FishedFish", Catch());
			Assert.Equal("FishedShoe", Catch());
			Assert.Equal(1, failed);
		}

		[Fact]
		public void LootIsPickedByWeightAndTreasureIsBlockedOnTheFirstFishingAndOnceTheGlassesAreFound()
		{
			// With weights 3 and 1 the doll's expected share is 0.75; 4000 draws with seed 7 must
			// land between 0.72 and 0.78.
			var lake = Lake(new List<Reward> { Loot("Doll", RewardType.Fish, 3), Loot("Ball", RewardType.Fish, 1) });
			UnityEngine.Random.InitState(7);
			var picks = Enumerable.Range(0, 4000).Select(_ => ((Reward)Call(lake, "GetRandomLoot", RewardType.Fish)).ItemName).ToList();
			Assert.InRange(picks.Count(p => p == "Doll") / 4000f, 0.72f, 0.78f);
			// The loot list has no treasure, so asking for one gives null.
			Assert.Null(Call(lake, "GetRandomLoot", RewardType.Treasure));

			// Counts treasure rewards over 2000 draws of the reward type.
			int Treasures() => Enumerable.Range(0, 2000).Count(_ => (RewardType)Call(lake, "GetRewardType") == RewardType.Treasure);
			GlobalProperties.Set("FirstTimeFishing", true, true);
			// No treasure on the first fishing, around 100 of 2000 after it, and none once the
			// glasses are in the inventory.
			Assert.Equal(0, Treasures());
			GlobalProperties.Set("FirstTimeFishing", false, true);
			Assert.InRange(Treasures(), 60, 140);
			GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory", false).AddItem("Glasses");
			Assert.Equal(0, Treasures());
		}
	}
}
