/*
 * Runs the end-of-day sequence as a coroutine. It awards day and chapter achievements and shows
 * the chapter summary when the current chapter ends. Then it advances the date and resets the
 * child's state for the new day. Day-change events fire in a fixed order with a frame yielded
 * between steps, autosaves run, and the callback is invoked just before the transition tween
 * begins. When no chapter includes the next day, the sequence ends on the completed-game panel
 * without calling the callback.
 */
using PRIBEVAN;
using PRIBEVAN.Commands;
using Partner;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using _jalbeRen.TACoreUtils.Core;
using _jalbeRen.TACoreUtils.FileUtils;
using _jalbeRen.TACoreUtils.Achievements;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
	public class PreDayLogic : CoroutineBehaviour
	{		
		[SerializeField] string _saveScreenPanelName = "Savescreen";

		[SerializeField] private ChapterSummaryPanel _chapterSummaryPanel;
		[SerializeField] private AbstractPanel _completedGamePanel;

		private AbstractPanel _saveScreenPanel;

		//----------------------------------------------
		// Unity callbacks
		//----------------------------------------------

		public override void Cancel()
		{

		}

		protected override void OnRegister()
		{
			base.OnRegister();
			Game.Register(this);
		}

		public override void Pause()
		{

		}

		public override void Resume()
		{
			
		}


        public override IEnumerator Run(Action callback)
        {
			if(ActivityService.IsRunningActivity())
			{
				Log.Error($"Ending day, but still running activity: {Singleton<ActivityService>.Instance.GetCurrentMandatoryActivity()}", this);
			}

            int day = GlobalProperties.Get("Day", 0);
			int nextDay = Singleton<GameTimeService>.Instance.GetNextDay();
			string currentChapterName = GlobalProperties.Get<string>("Chapter", null);

            PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementSafetyFirst, 1);
			TAStatsHairStylistAchievement.instance.AddDayToHair();
			// The fishing counter grants its achievement at 6 or more and is reset to 0 at the end
			// of every day, so it only counts within one day.
			if (PersistentSingleton<TAFileUtils>.Instance.GetInt("TAFishingAchievement") >= 6)
			{
				PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementGoneFishing, 1);
			}
			PersistentSingleton<TAFileUtils>.Instance.SetInt("TAFishingAchievement", 0);

			Chapter currentChapter;
			// With no saved chapter, the first chapter in the rules is saved and used.
			if(string.IsNullOrEmpty(currentChapterName))
			{
				string chapterName = GameRules<MyChildRules>.Get<Chapter>().First().Name;
				GlobalProperties.Set<string>("Chapter", chapterName);
				currentChapterName = chapterName;
			}
			currentChapter = GameRules<MyChildRules>.Get<Chapter>(currentChapterName, false);
			string newChapter = "";

			// if the chapter end then show the chapter summary enabled and let the player continue or save grow
			if(currentChapter.EndDay == day)
			{
				GameEventService.Fire("UIPanel/HideBottomPanel", this); 
				_chapterSummaryPanel.Clear();

				yield return _chapterSummaryPanel.RunChapterEndSequence(currentChapter, false);
				if (!PersistentSingleton<TAFileUtils>.Instance.GetBool("TABadDiet", false))
				{
					PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementHelathyAngel, 1);
				}
				PersistentSingleton<TAFileUtils>.Instance.SetBool("TABadDiet", false);

                while (_chapterSummaryPanel.IsOpen)
				{
					yield return null;
				}

				// If no chapter includes the next day, the game is finished.
				Chapter nextChapter = GameRules<MyChildRules>.Get<Chapter>().Find(c => c.Includes(nextDay));
				if(nextChapter == null)
				{
					PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementOldManOnTheSea, 1);
					if (!PersistentSingleton<TAFileUtils>.Instance.GetBool("TAWorkingNiveToFiveAchievement"))
					{
						PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementWorkingNiveToFive, 1);
					}
					// This path never calls callback, so the day-change events, date update and
					// autosave below do not run.
					Partner.SaveManifest.PruneAutoSaves();
					_completedGamePanel.SetEnabled(true);
					yield return new WaitForSeconds(_chapterSummaryPanel.TransitionSpeed);
					yield break;
				}

				newChapter = nextChapter.Name;

				// The counter defaults to 1 and advances one step per finished chapter. For
				// example, a stored 3 grants the third achievement and stores 4; values above 5
				// grant nothing.
				switch (PersistentSingleton<TAFileUtils>.Instance.GetInt("TAChapterAchievement", 1))
				{
					case 1:
						PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementBumperStickers, 1);
						PersistentSingleton<TAFileUtils>.Instance.SetInt("TAChapterAchievement", 2);
						break;
					case 2:
						PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementCrystalClearIdeas, 1);
						PersistentSingleton<TAFileUtils>.Instance.SetInt("TAChapterAchievement", 3); 
						break;
					case 3:
						PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementGrowingPains, 1);
						PersistentSingleton<TAFileUtils>.Instance.SetInt("TAChapterAchievement", 4);
						break;
					case 4:
						PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementGettingACrush, 1);
						PersistentSingleton<TAFileUtils>.Instance.SetInt("TAChapterAchievement", 5);
						break;
					case 5:
						PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementToILoveYou, 1);
						PersistentSingleton<TAFileUtils>.Instance.SetInt("TAChapterAchievement", 6);
						break;
				}

				if (!PersistentSingleton<TAFileUtils>.Instance.GetBool("TAPorridgeAchievement", true))
				{
					PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.AchievementHelathyAngel, 1);
				}
				PersistentSingleton<TAFileUtils>.Instance.SetBool("TAPorridgeAchievement", false);
				PersistentSingleton<TAFileUtils>.Instance.Save();

				GameEventService.Fire("UIPanel/ShowBottomPanel", this);
			}
			else
			{
				// Days before EndDay are normal; only a day past it is logged as out of sync.
				Log.ErrorIf("Day", day > currentChapter.EndDay, "Day '" + day + "' was ahead of current chapter: " + currentChapter + ". The chapter should have finished before and is out of synch", this);
			}

			// The save screen is looked up once by name and cached. If the lookup fails, the
			// closest panel name is logged to help spot a mistyped name.
			if(_saveScreenPanel == null)
			{
				_saveScreenPanel = Game.Find<AbstractNamedPanel>(_saveScreenPanelName);
			}

			if(_saveScreenPanel != null)
			{
				_saveScreenPanel.EnableInstant();
			}
			else
			{
				string panelName = RuleUtil.FindClosestMatch(_saveScreenPanelName, Game.FindAll<AbstractNamedPanel>().GetNames());
				Log.Error(nameof(PreDayLogic), "No Panel named '" + _saveScreenPanelName + "' found, closest match is '" + panelName + "'");
			}

			// Each yield gives listeners of the previous event or date update a frame before the
			// next step.
			GameEventService.Fire("GlobalEvent/Time/DayChangeDuringTween", this);
			yield return null;

			Singleton<GameTimeService>.Instance.UpdateDate(nextDay, true);
			yield return null;
			
			GameEventService.Fire("GlobalEvent/Time/DayChangeAfterTween", this);			
			// The away state is reset to Available so the new day starts with the child available.
			GlobalProperties.Set<AwayState>("ChildAwayState", AwayState.Available);
			yield return null;

			InteractionState state = GlobalProperties.Get<InteractionState>("ChildInteractionState", InteractionState.Normal);
			if(state != InteractionState.Normal)
			{
				Log.Error("State", "Child was not in the correct state at the end of the day for some reason, was sleeping: "+state, this);
				GlobalProperties.Set<InteractionState>("ChildInteractionState", InteractionState.Normal);
			}

			if(GlobalProperties.Get<Mood>("Mood", Mood.Blank) == Mood.Sleeping)
			{
				// A leftover sleeping mood is replaced by the mood derived from the character's
				// current state. ChildInteractionState listeners are then pulsed so they react to
				// the corrected values.
				Mood mood = Game.Find<Character>().GetGradualMoodOfCurrentState();
				Log.Error("State", "Child expression was not in the correct state at the end of the day for some reason, had sleeping expression. Setting it to: "+mood, this);
				GlobalProperties.Set<Mood>("Mood", mood);
				GlobalProperties.Instance["ChildInteractionState"].PulseListeners();
			}



			if (GlobalProperties.Get("IsBeatUp", false))
			{
				GlobalProperties.Set("IsBeatUp", false);
			}

			if(GlobalProperties.Get<Mood>("Mood", Mood.Blank) == Mood.Drowsy)
			{
				Log.Error($"Mood is drowsy true at during day change to: {nextDay} this will stop buffs from changing his expression", this);
			}

			yield return Game.Find<SceneLoader>().StartAutosave();

			// newChapter is only set when a chapter ended and a next one was found, so chapter
			// saving runs only on chapter boundaries.
			if (!string.IsNullOrEmpty(newChapter))
			{
				yield return Game.Find<SceneLoader>().ChapterSaving(newChapter);
			}
			// The flag is cleared before the event and callback start the tween, so the wait below
			// waits for this day's tween rather than a previous one.
			TweenDay2Day.HasStarted = false;

			GameEventService.Fire("GlobalEvent/Time/DayChangeBeforeTween", this);
			callback();
			yield return new WaitUntil(() => TweenDay2Day.HasStarted);

			if(_saveScreenPanel != null)
			{
				_saveScreenPanel.DisableInstant();
			}

			// Mandatory activities for the new day are loaded only after the transition has
			// started.
			Singleton<ActivityService>.Instance.LoadMandatoryActivities();
		}
    }
}
