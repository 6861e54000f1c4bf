/*
 * Rule-backed game statistic holding a serialized Percentage, plus a helper that builds the rule
 * name tied to a chapter's positive user choice.
 */
using Model;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	[DataModel]
	public class GameStat : AbstractRule
	{
		[JsonProperty]
		public float Percentage { get; private set; }

		/// <summary>
		/// Not marked JsonProperty, unlike Percentage.
		/// </summary>
		public float RemotePercentage { get; set; }

		public static string GetRuleName(string chapterRuleName, int chapterUserChoiceIndex)
		{
			if (!GameRules<MyChildRules>.Contains<Chapter>(chapterRuleName))
			{
				Log.Error("gamestat", "No such chapter: " + chapterRuleName);
				return string.Empty;
			}

			var chapter = GameRules<MyChildRules>.Get<Chapter>(chapterRuleName);
			if (!chapter.PositiveUserChoices.ExistsAt(chapterUserChoiceIndex))
			{
				Log.Error("gamestat", "No such PositiveUserChoice exists in chapter: " + chapterRuleName + " at index: " + chapterUserChoiceIndex);
				return string.Empty;
			}

			// The index is turned into a one-based number: chapter "Ch2" with index 0 gives
			// "Ch2_1_GameStat". An empty string is returned when the chapter or choice is missing.
			return chapterRuleName + "_" + (chapterUserChoiceIndex + 1) + "_" + "GameStat";
		}
	}
}
