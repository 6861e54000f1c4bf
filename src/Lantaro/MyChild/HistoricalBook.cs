/*
 * Base for diary pages that carry a category and an unlock flag. The flag is serialized as JSON,
 * but Category is not. Unlock marks the page and sets the diary-unlocked and unread global flags.
 * Unless the unlock is silent, it then queues the journal note macro, plays the entry sound and
 * adds one to the first-collection achievement stat.
 */
using Audio;
using DialogueModel.TextFiles;
using Newtonsoft.Json;
using _jalbeRen.TACoreUtils.Achievements;
using _jalbeRen.TACoreUtils.Core;
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
	public abstract class HistoricalBook : PageRule
	{
			public int Category {get; protected set;}
			[JsonProperty] public bool IsUnlocked { get; protected set; }

			public void Unlock(bool silentUnlock = false)
			{
				IsUnlocked = true;
				AbstractGameProperties<GlobalProperties>.Set("Game/HasUnlockedDiary", true);
				AbstractGameProperties<GlobalProperties>.Set("Game/HasUnreadDiary", true);
				if (silentUnlock)
				{
					return;
				}
				Singleton<ActivityService>.Instance.FoundAndRunMacro("queue Note JournalNote");
				AudioManager.Controller.PlayAudioEvent("SFX/GUI_Journal_Entry", true);
				PersistentSingleton<TAStatsManagerBase>.Instance.UpdateStat(Achievements.CollectFirst, 1);

			}

			/// <summary>
			/// Sets only the flag, skipping the global properties and the feedback that Unlock
			/// triggers.
			/// </summary>
			public void UnlockFromSave()
			{
				IsUnlocked = true;
			}


				public static void FillOutDiaryFields(int category, bool isUnlocked, ref HistoricalBook historicalBook)
				{
					historicalBook.Category = category;
					historicalBook.IsUnlocked = isUnlocked;
				}
    }
}
