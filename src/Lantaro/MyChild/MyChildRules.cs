/*
 * Loads and saves every rule type of the game as one dataset, either from a given definition or
 * from the one found for MyChildRules. Loading clears existing rules and then loads each type in a
 * fixed order. PostProcess runs only when all loads succeed, so cross-rule lookups done during
 * post-processing see the full set; these include navigation parents and diary item checks. Saving
 * walks the same types in the same order.
 */
using System;
using DialogueModel.TextFiles;
using PRIBEVAN;
using Lantaro.MyChild.Model;
using Partner;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class MyChildRules : GameRules<MyChildRules>, IInitialise
	{
		public override bool LoadAllRules(RuleDatasetDefinition definition)
		{
			Clear();

			// The && chain stops at the first loader that returns false, leaving every later type
			// unloaded and sending control to the error below.
			bool result 
				=  LoadFrom<Trait>(definition)
				&& LoadFrom<IDayConfig>(definition)
				&& LoadFrom<Activity>(definition)
				&& LoadFrom<IMajorTimePeriod>(definition)
				&& LoadFrom<IWaitForCondition>(definition)
				&& LoadFrom<IDaySkipper>(definition)
				&& LoadFrom<INavigation>(definition)
				&& LoadFrom<IPromiseActivity>(definition)
				&& LoadFrom<ICalendarDay>(definition)
				&& LoadFrom<ContextualDialogue>(definition)
				&& LoadFrom<MemoryNotification>(definition)
				&& LoadFrom<OutOfResourceNotification>(definition)
				&& LoadFrom<GameAlertNotification>(definition)
				&& LoadFrom<ActivityPromptNotification>(definition)
				&& LoadFrom<MailNotification>(definition)
				&& LoadFrom<TutorialNotification>(definition)
				&& LoadFrom<NoteNotification>(definition)
				&& LoadFrom<ChildState>(definition)
				&& LoadFrom<GameItem>(definition)
				&& LoadFrom<GameInventory>(definition)
				&& LoadFrom<GameItemStocker>(definition)
				&& LoadFrom<PickUpStocker>(definition)
				&& LoadFrom<GlobalEventMacro>(definition)
				&& LoadFrom<GameSeason>(definition)
				&& LoadFrom<CrisisCondition>(definition)
				&& LoadFrom<HopeTreshold>(definition)
				&& LoadFrom<PageRule>(definition)
				&& LoadFrom<Chapter>(definition)
				&& LoadFrom<Live2DCharacter>(definition)
				&& LoadFrom<GameStat>(definition)
				;
			
			if (!result)
			{
				// The message reports only how many loaders exist, or "null" when the collection
				// is null or empty; it does not name the type that failed.
				Log.Error("Rules",
						  "Rules failed to load - loaders are : " +
						  (_loaders.IsNullOrEmpty() ? "null" : _loaders.Count.ToString()));
				return false;
			}

			// Post-processing runs once, after every type is loaded, which is why OnPostProcess
			// overrides can look up rules of other types by name.
			PostProcess();

			// Do a GC to clean up from rule loading.
			GC.Collect(0, GCCollectionMode.Forced);
			return result;
		}

		public override bool LoadAllRules()
		{
			RuleDatasetDefinition ruleDefinition;
			// Returns false before anything is cleared when no dataset definition is found, so the
			// rules already loaded stay in place.
			if (!TryLoadRuleCollectionDatasetDefinition<MyChildRules>(out ruleDefinition, true))
			{
				return false;
			}

			return LoadAllRules(ruleDefinition);
		}

		public override bool SaveAllRules(RuleDatasetDefinition definition)
		{
			// Mirrors the load order and likewise stops at the first type that fails to save, so
			// the types after it are not written.
			return SaveTo<Trait>(definition)
				   && SaveTo<IDayConfig>(definition)
				   && SaveTo<Activity>(definition)
				   && SaveTo<IMajorTimePeriod>(definition)
				   && SaveTo<IWaitForCondition>(definition)
				   && SaveTo<IDaySkipper>(definition)
				   && SaveTo<INavigation>(definition)
				   && SaveTo<IPromiseActivity>(definition)
				   && SaveTo<ICalendarDay>(definition)
				   && SaveTo<ContextualDialogue>(definition)
				   && SaveTo<MemoryNotification>(definition)
				   && SaveTo<OutOfResourceNotification>(definition)
				   && SaveTo<GameAlertNotification>(definition)
				   && SaveTo<ActivityPromptNotification>(definition)
				   && SaveTo<MailNotification>(definition)
				   && SaveTo<TutorialNotification>(definition)
				   && SaveTo<NoteNotification>(definition)
				   && SaveTo<ChildState>(definition)
				   && SaveTo<GameItem>(definition)
				   && SaveTo<GameInventory>(definition)
				   && SaveTo<GameItemStocker>(definition)
				   && SaveTo<PickUpStocker>(definition)
				   && SaveTo<GlobalEventMacro>(definition)
				   && SaveTo<GameSeason>(definition)
				   && SaveTo<CrisisCondition>(definition)
				   && SaveTo<HopeTreshold>(definition)
				   && SaveTo<PageRule>(definition)
				   && SaveTo<Chapter>(definition)
				   && SaveTo<Live2DCharacter>(definition)
				   && SaveTo<GameStat>(definition)
				;
		}
		/// <summary>
		/// Resolves the definition the same way as LoadAllRules but passes false as the second
		/// argument, then saves through the overload above; returns false without saving if none is
		/// found.
		/// </summary>
		public override bool SaveAllRules()
		{
			RuleDatasetDefinition ruleDefinition;
			if (!TryLoadRuleCollectionDatasetDefinition<MyChildRules>(out ruleDefinition, false))
			{
				return false;
			}

			return SaveAllRules(ruleDefinition);
		}

	}
}
