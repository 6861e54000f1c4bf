using System.Collections.Generic;
using Model;
using Newtonsoft.Json;
using PRIBEVAN.Storage;

namespace Lantaro.MyChild.Model
{
	/// <summary>
	/// A chapter of the story: the days it spans, its title, and the player's choices and the
	/// feedback questions shown when it ends (UserChoices name bool properties; the positive and
	/// negative texts and the answer ranges go by the same index).
	/// </summary>
	[DataModel]
	public class Chapter : AbstractRule
	{
		[JsonProperty] public int Order { get; private set; }
		[JsonProperty] public string LocalisationKey { get; private set; }
		[JsonProperty] public string Title { get; private set; }
		[JsonProperty] public int StartDay { get; private set; }
		[JsonProperty] public int EndDay { get; private set; }
		[JsonProperty] public List<string> UserChoices { get; private set; }
		[JsonProperty] public List<string> PositiveUserChoices { get; private set; }
		[JsonProperty] public List<string> NegativeUserChoices { get; private set; }
		[JsonProperty] public List<string> UserQuestions { get; private set; }
		[JsonProperty] public List<string> UserQuestionsMaxAnswerRange { get; private set; }
		[JsonProperty] public List<string> UserQuestionsMinAnswerRange { get; private set; }

		public bool Includes(int day)
		{
			return day >= StartDay && day <= EndDay;
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			UserChoices = UserChoices ?? new List<string>();
			PositiveUserChoices = PositiveUserChoices ?? new List<string>();
			NegativeUserChoices = NegativeUserChoices ?? new List<string>();
			UserQuestions = UserQuestions ?? new List<string>();
			UserQuestionsMaxAnswerRange = UserQuestionsMaxAnswerRange ?? new List<string>();
			UserQuestionsMinAnswerRange = UserQuestionsMinAnswerRange ?? new List<string>();
		}
	}
}
