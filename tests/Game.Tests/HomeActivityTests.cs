using System;
using Lantaro.MyChild;
using PRIBEVAN;
using Rewired;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>Play with the ball, and the workday's end: go home or work overtime, chosen with the pad.</summary>
	[Collection("Engine")]
	public class HomeActivityTests : MiniGameFixture
	{
		static void Press(string button)
		{
			var pad = ReInput.players.GetPlayer(0);
			pad.SetButton(button, true);
			EngineLoop.Step();
			pad.SetButton(button, false);
		}

		[Fact]
		public void TheBallGameEndsAfterItsThrowsAndMarksTheDaysPlay()
		{
			var area = new GameObject("BallArea");
			var go = new GameObject("BallCounter");
			go.SetActive(false);
			go.transform.SetParent(area.transform);
			var counter = go.AddComponent<ActionBallCounter>();
			counter.animator = area.AddComponent<Animator>();
			counter.ballInactive = new GameObject("BallInactive");
			counter.ballInactive.SetActive(false);
			var finished = 0;
			counter.FinishedPlaying.AddListener(() => finished++);
			go.SetActive(true);

			for (var throws = 0; throws < 2; throws++)
			{
				Assert.True(area.activeSelf);
				counter.animator.Play("BallBackward");
				EngineLoop.RunFrames(10);
				counter.animator.Play("BallForward");
				EngineLoop.RunFrames(10);
			}
			Assert.False(area.activeSelf);
			Assert.True(counter.ballInactive.activeSelf);
			Assert.True(GlobalProperties.Get<bool>("Today/HasPlayedBall", false));
			Assert.Equal(1, finished);
		}

		[Theory]
		[InlineData(1f, 2)]
		[InlineData(2f, 3)]
		public void OvertimeCanBeChosenOnlyWhenItsButtonIsLitAndCostsAnHourMore(float overtimeLight, int hours)
		{
			if (ActivityManager.instance == null) Add<ActivityManager>("ActivityManager");
			ControllerSelector.instance.useController = true;
			EnterSubRoom("Workroom");
			var minor = GameTimeService.Instance.MinorPeriod;
			ActivityService.Instance.StartActivity("Work");
			ActivityService.Instance.StopActivity("Work");

			var work = Add<WorkActivity>("WorkChoices");
			var home = Add<Button>("GoHome");
			var overtime = Add<Button>("WorkOvertime");
			var colors = overtime.colors;
			colors.colorMultiplier = overtimeLight;
			overtime.colors = colors;
			overtime.onClick.AddListener(() => ActivityService.Instance.RunActivity("OvertimeWork"));
			Set(work, "_goToHome", home);
			Set(work, "_goToHomeGlow", new GameObject("GoHomeGlow"));
			Set(work, "_workOvertime", overtime);
			Set(work, "_workOvertimeGlow", new GameObject("OvertimeGlow"));
			work.ActivateActivity();
			EngineLoop.Step();

			Press("RightButton");
			Press("Enter");
			Assert.False(work.active);
			Assert.Equal(minor + hours, GameTimeService.Instance.MinorPeriod);
		}
	}
}
