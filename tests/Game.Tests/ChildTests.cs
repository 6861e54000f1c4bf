/*
 * Gameplay tests of the child. Each fact starts a new game and drives it through Host.Enter
 * console lines, touches, rules and EngineLoop frames. It then reads the mood matrix, the global
 * properties and the Live2D model. Traits are followed over days with nextday, including one saved
 * and read back through SaveUtil. Touch reactions are gathered per character state into strings
 * and compared whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Host;
using Lantaro.MyChild;
using Partner;
using PRIBEVAN;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The child in a new game: mood and traits, touch, the Live2D model.</summary>
	[Collection("Engine")]
	public class ChildTests : Gameplay
	{
		/// <summary>
		/// This is read through the manager on every use, so each read sees the model in use after
		/// a child or place change.
		/// </summary>
		static LAppModel Model => Live2DManager.Instance.Live2DController.GetModel();

		[Fact]
		public void TraitsHeldGiveTheDominantMoodTheMatrixComputes()
		{
			NewGame();
			// FeelingSad and Hardened together give Sad as the dominant state, Angry as the
			// chasing state, and moderate strength. The matrix writes Sadness 0.2 and Anger 0.1,
			// checked to three places, and sets IsSad. After 120 frames the shown mood settles to
			// MidSad and the model wears the F18 expression file.
			Host.Enter("add buff FeelingSad");
			Host.Enter("add buff Hardened");
			var matrix = CharacterMoodMatrix.Instance;
			Assert.Equal(CharacterMode.Sad, matrix.CurrentDominantState);
			Assert.Equal(CharacterMode.Angry, matrix.CurrentChasingState);
			Assert.Equal(CharacterMoodMatrix.CharacterEmotionStrength.Moderate, matrix.EmotionalStrength);
			Assert.Equal(CharacterMode.Sad, PRIBEVAN.Game.Find<Character>().CurrentStateID);
			Assert.Equal(0.2f, GlobalProperties.Get("Sadness", 0f), 3);
			Assert.Equal(0.1f, GlobalProperties.Get("Anger", 0f), 3);
			Assert.True(GlobalProperties.Get("IsSad", false));

			EngineLoop.RunFrames(120);
			Assert.Equal(Mood.MidSad, GlobalProperties.Get("Mood", Mood.Blank));
			Assert.Equal("F18.exp.json", Model.Expression);
		}

		/// <summary>A trait held runs out after its days; one that runs out runs its finishing macros.</summary>
		[Fact]
		public void ATraitRunsOutAfterItsDays()
		{
			NewGame();
			// Hungry is still held after the first nextday and gone after the second. Happy is
			// then dominant again and Sadness is back at 0.
			Host.Enter("add buff Hungry");
			var matrix = CharacterMoodMatrix.Instance;
			Assert.True(matrix.HasTraitOrTraitWithLabel("Hungry"));
			Assert.Equal(CharacterMode.Sad, matrix.CurrentDominantState);

			Host.Enter("nextday");
			Assert.True(matrix.HasTraitOrTraitWithLabel("Hungry"));
			Host.Enter("nextday");
			Assert.False(matrix.HasTraitOrTraitWithLabel("Hungry"));
			Assert.Equal(CharacterMode.Happy, matrix.CurrentDominantState);
			Assert.Equal(0f, GlobalProperties.Get("Sadness", 1f));

			// This trait is built directly with Duration ending and one finishing macro, in the
			// last list, that adds 0.25 to Comfort. After a single nextday it has expired and
			// Comfort has risen by exactly that amount.
			var trait = Lantaro.MyChild.Model.Trait.Create("Homesick", 1f, Lantaro.MyChild.Model.EndsAfter.Duration, false, new List<string>(),
				new List<Lantaro.MyChild.Model.TraitInfluencer>(), new List<CharacterMode>(), new List<string>(), new List<string> { "add Comfort 0.25" });
			trait.Start();
			float comfort = GlobalProperties.Get("Comfort", 0f);
			Host.Enter("nextday");
			Assert.True(trait.HasExpired);
			Assert.Equal(comfort + 0.25f, GlobalProperties.Get("Comfort", 0f), 3);
		}

		/// <summary>
		/// A held trait goes into the save with the day it began and, read back, runs out on the
		/// same day it would have.
		/// </summary>
		[Fact]
		public void ASavedTraitKeepsItsStartDay()
		{
			NewGame();
			Host.Enter("add buff Hungry");
			// The save is taken after one day has passed, so the reloaded trait must keep its
			// original start day: one more nextday ends it.
			Host.Enter("nextday");
			var matrix = CharacterMoodMatrix.Instance;
			var saved = new CharacterMoodState();
			Assert.True(matrix.Save(saved));
			string json = SaveUtil.Serialize(saved);

			// The buff is removed before loading to show that the trait comes back from the JSON,
			// not from state still held in the matrix.
			Host.Enter("remove buff Hungry");
			Assert.False(matrix.HasTraitOrTraitWithLabel("Hungry"));
			Assert.True(matrix.Load(SaveUtil.Deserialize<CharacterMoodState>(json), PRIBEVAN.Game.DataModelVersion));
			Assert.True(matrix.HasTraitOrTraitWithLabel("Hungry"));
			Host.Enter("nextday");
			Assert.False(matrix.HasTraitOrTraitWithLabel("Hungry"));
		}

		/// <summary>
		/// The probe records each message passed to EventFired so Touch can list what a gesture
		/// fired.
		/// </summary>
		class EventProbe : MonoBehaviour, IEventFired
		{
			public readonly List<string> Fired = new List<string>();
			public void EventFired(string message) => Fired.Add(message);
		}

		/// <summary>
		/// With the mood matrix off, each state in turn: a tap on the body tickles (motion, comfort,
		/// event, the "Tickled" prompt) unless the state refuses; a drag on the head ruffles the hair. A child away in bed
		/// is shown on the bed's panel and is not tickled.
		/// </summary>
		[Fact]
		public void ATouchInEachStateGivesThatStatesReaction()
		{
			NewGame();
			// With the matrix off, each state set below is the state the touch meets.
			new GameObject("Debug").AddComponent<DisableLive2DComponents>().DisableCharacterMoodMatrix();
			var probe = new GameObject("Probe").AddComponent<EventProbe>();
			var character = PRIBEVAN.Game.Find<Character>();
			var reactions = new Dictionary<CharacterMode, string>();
			// Touch does a body tap and then a head drag, and writes one entry per gesture. Each
			// entry holds the motion played or "-", whether Comfort rose, and the fired events
			// with the GlobalEvent/Live2D/ prefix cut off. The 90 frames before each gesture let
			// the previous motion end. Any open dialogue is cancelled so it does not carry into
			// the next gesture.
			string Touch()
			{
				string reaction = "";
				foreach (var drag in new[] { false, true })
				{
					EngineLoop.RunFrames(90);
					probe.Fired.Clear();
					float comfort = GlobalProperties.Get("Comfort", 0f);
					GameHost.TouchChild(drag ? "Head" : "Body", drag);
					EngineLoop.Step();
					bool comforted = GlobalProperties.Get("Comfort", 0f) > comfort;
					reaction += $"{(Live2DController.AreMotionsQueued ? Model.Motion : "-")} {comforted} {string.Join(",", probe.Fired).Replace("GlobalEvent/Live2D/", "")};";
					if (DialogueService.Instance.IsActive()) Host.Enter("canceldialogue");
				}
				return reaction;
			}
			foreach (var mode in new[] { CharacterMode.Happy, CharacterMode.Sad, CharacterMode.Shame, CharacterMode.Anxious, CharacterMode.Angry, CharacterMode.Trauma })
			{
				character.SetState(mode);
				reactions[mode] = Touch();
			}
			// Happy and Anxious tickle with comfort, the Tickle event and the Tickled prompt. Sad,
			// Shame and Angry ignore the tap but still take the ruffle. Trauma refuses both
			// gestures with denied events and no comfort.
			Assert.Equal("TICKLE True Tickle,GlobalPrompts@Tickled;RUFFLE True ;", reactions[CharacterMode.Happy]);
			Assert.Equal("TICKLE True Tickle,GlobalPrompts@Tickled;RUFFLE True ;", reactions[CharacterMode.Anxious]);
			Assert.Equal("- False ;RUFFLE True ;", reactions[CharacterMode.Sad]);
			Assert.Equal("- False ;RUFFLE True ;", reactions[CharacterMode.Shame]);
			Assert.Equal("- False ;RUFFLE True ;", reactions[CharacterMode.Angry]);
			Assert.Equal("- False TicklingDenied;- False RuffleHairDenied;", reactions[CharacterMode.Trauma]);

			character.SetState(CharacterMode.Happy);
			// In bed, the child appears on the bed panel. The tap gives no tickle, but the head
			// ruffle still works.
			Host.Enter("set ChildAwayState InBed");
			Assert.Equal("Live2DBedroomBedInBed", PRIBEVAN.Game.Find<Live2DRepositioner>().CurrentLive2DPanel.name);
			Assert.Equal("- False ;RUFFLE True ;", Touch());
		}

		[Fact]
		public void AMotionPlayedThroughTheProxyReachesTheModelAndEnds()
		{
			NewGame();
			// The dropdown is given before the first frame, after which its options hold the
			// motion names. PlayMotion plays the option whose text is HAPPY, and 90 frames are
			// enough for the motion queue to empty.
			var tester = new GameObject("TestMotions").AddComponent<TestMotionsBothChildren>();
			tester.dropdownMotion = new GameObject("Motions").AddComponent<Dropdown>();
			EngineLoop.RunFrames(1);
			tester.dropdownMotion.value = tester.dropdownMotion.options.FindIndex(o => o.text == "HAPPY");
			tester.PlayMotion();
			Assert.Equal("HAPPY", Model.Motion);
			Assert.True(Live2DController.AreMotionsQueued);
			EngineLoop.RunFrames(90);
			Assert.False(Live2DController.AreMotionsQueued);

			// The console's line runs the game on until it settles, past the motion's end.
			Host.Enter("motion Laughing");
			Assert.Contains("LAUGHING", Model.GetMotions);
			// The console name Glasses sets the model parameter PARAM_GLASSES.
			Host.Enter("param Glasses 1");
			Assert.Equal(1f, Model.Params["PARAM_GLASSES"]);
		}

		/// <summary>The child chosen, the hairstyle and the place's pose each change the model.</summary>
		[Fact]
		public void ChangingTheChildSwitchesTheModel()
		{
			NewGame();
			// Klaus is the model at the start of a new game. Choosing Karin loads her model and
			// sets ChosenCharacter. Equipping HairVariety4 sets PARAM_HAIR04 and turns hair
			// physics off. The Tub swaps to the bath model and keeps the hair parameter.
			Assert.Equal("Live2D/Klaus/Klaus.moc", Model.ModelFile);
			Host.Enter("child Karin");
			Assert.Equal("Live2D/Karin/Karin.moc", Model.ModelFile);
			Assert.Equal("Karin", GlobalProperties.Get<string>("ChosenCharacter"));
			GameRules<MyChildRules>.GetAs<Lantaro.MyChild.Model.GameItem, Lantaro.MyChild.Model.HairStyleItem>("HairVariety4").Equip();
			Assert.Equal(1f, Model.Params["PARAM_HAIR04"]);
			Assert.False(Model.HairPhysics);
			Host.Enter("goto Tub");
			Assert.Equal("Live2D/Karin/Karin_Bath.moc", Model.ModelFile);
			Assert.Equal(1f, Model.Params["PARAM_HAIR04"]);
		}
	}
}
