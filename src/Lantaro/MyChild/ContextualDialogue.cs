/*
 * Chooses dialogue lines for a rule whose keys are each gated by game-property conditions and
 * evaluator expressions, layered on the unspoken-key pool kept by VariantDialogue. Both gate maps
 * are keyed by dialogue key, and OnInitialise ensures every non-empty localisation key has an
 * entry in each, so IsUnrestricted can index them directly. GetNextUnspokenDialogue picks by Mode:
 * Random draws an available key and removes it from the pool, refilling the pool once if nothing
 * fits, while RandomRepeated draws without removing. A key is available when it is still in the
 * pool and all its conditions and evaluators pass.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using PRIBEVAN;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
	[DataModel(typeof(GameProperty))]
	public class ContextualDialogue : VariantDialogue, IContextualDialogue
	{
		[JsonProperty("Conditions")]
		Dictionary<string, List<GamePropertyCondition>> _conditions { get; set; }
		[JsonProperty("Evaluators")]
		Dictionary<string, List<string>> _evaluators { get; set; }

		[JsonProperty]
		public ContextualDialogueMode Mode { get; private set; }

		[JsonIgnore]
		public int KeyCount { get { return _text.Count; } }
		
		/// <summary>
		/// Ordinal linear search of the text list; the matching index becomes a 1-based identifier,
		/// so the third text of rule Name gives Name_3. Returns an empty string when no text
		/// matches.
		/// </summary>
		public string GetIdentifierOf(string contextualText)
		{
			for (int i = 0; i < KeyCount; ++i)
			{
				if (contextualText.Equals(_text[i], StringComparison.Ordinal))
				{
					return GetContextualdentifier(i);
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Same search as GetIdentifierOf, but returns the localisation key at the matching index,
		/// which relies on the text and key lists being parallel.
		/// </summary>
		public string GetLocalisationIdentifierOf(string contextualText)
		{
			for (int i = 0; i < KeyCount; ++i)
			{
				if (contextualText.Equals(_text[i], StringComparison.Ordinal))
				{
					return _localisationKeys[i];
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Out-of-range indexes are logged and mapped to -1, so they produce Name_0 instead of
		/// throwing; index 0 gives Name_1.
		/// </summary>
		public string GetContextualdentifier(int index)
		{
			if (index < 0 || index >= KeyCount)
			{
				Log.Error("Contextual", index + " is outside the bounds for the contextual " + Name);
				index = -1;
			}
			return Name + "_" + (index + 1);
		}

		/// <summary>
		/// Looks conditions up under the Name_n identifier for the index, so the maps need an entry
		/// in that form.
		/// </summary>
		public string GetConditionalString(int index)
		{
			var conditionKey = GetContextualdentifier(index);
			return GetConditionalString(conditionKey);
		}

		/// <summary>
		/// The key must be present in the conditions map, since the indexer throws otherwise.
		/// Conditions are joined with " &amp;&amp; ", then evaluators are concatenated with no
		/// separator inside one pair of parentheses: conditions A and B with evaluators x and y
		/// give "A &amp;&amp; B &amp;&amp; (xy)", evaluators alone give "(xy)", and neither gives
		/// an empty string.
		/// </summary>
		public string GetConditionalString(string conditionKey)
		{
			var conditions = _conditions[conditionKey];
			var builder = new StringBuilder();
			if (!conditions.IsNullOrEmpty())
			{
				builder.Append(conditions[0]);
				for (int i = 1; i < conditions.Count; ++i)
				{
					builder.Append(" && ");
					builder.Append(conditions[i]);
				}
			}

			List<string> evaluators;
			if (!_evaluators.IsNullOrEmpty() && _evaluators.TryGetValue(conditionKey, out evaluators) && !evaluators.IsNullOrEmpty())
			{
				if (builder.Length != 0)
				{
					builder.Append(" && ");
				}
				builder.Append("(");
				string[] evalString = evaluators.ToArray();
				builder.Append(evalString[0]);
				for (int j = 1; j < evalString.Length; j++)
				{
					builder.Append(evalString[j]);
				}

				builder.Append(")");
			}
			
			string contextualConditions = builder.ToString();
			Log.ErrorIf("Dialogue", !string.IsNullOrEmpty(contextualConditions), "Contextual Dialogue: " + Name + " has condition: " + contextualConditions);
			return contextualConditions;
		}
		
		/// <summary>
		/// Because of the Conditional attribute, calls to Setup are dropped unless UNITY_EDITOR is
		/// defined where they are compiled. The lists are copied from the sequences, the two maps
		/// are kept by reference, and PreProcess runs once the fields are filled.
		/// </summary>
		[Conditional("UNITY_EDITOR")]
		public void Setup(string name, IEnumerable<string> localisationKeys, IEnumerable<string> texts, ContextualDialogueMode mode, Dictionary<string, List<GamePropertyCondition>> conditions, Dictionary<string, List<string>> evaluators)
		{
			Name = name;
			Mode = mode;
			_localisationKeys = new List<string>(localisationKeys);
			_text = new List<string>(texts);
			_conditions = conditions;
			_evaluators = evaluators;
			PreProcess();
		}

		/// <summary>
		/// Empty localisation keys are logged and skipped, so they get no entry in either map.
		/// </summary>
		protected override void OnInitialise()
		{
			base.OnInitialise();
			if (_conditions == null)
			{
				_conditions = new Dictionary<string, List<GamePropertyCondition>>();
			}
			if (_evaluators == null)
			{
				_evaluators = new Dictionary<string, List<string>>();
			}
			foreach (string key in _localisationKeys)
			{
				if (string.IsNullOrEmpty(key))
				{
					Log.Error("Localisation key is NULL for contextual dialogue: " + Name);
					continue;
				}
				if (!_conditions.ContainsKey(key))
				{
					_conditions.Add(key, new List<GamePropertyCondition>());
				}
				if (!_evaluators.ContainsKey(key))
				{
					_evaluators.Add(key, new List<string>());
				}
			}
		}

		protected override void OnProcess()
		{
			base.OnProcess();
			foreach (string key in _conditions.Keys.ToArray())
			{
				foreach (GamePropertyCondition condition in _conditions[key])
				{
					key.StartsWith(Name);
					condition.Process();
				}
			}

			foreach (string key in _unspokenText)
			{
				key.StartsWith(Name);
			}
		}

		/// <summary>
		/// Any other mode logs and returns an empty string, which GetDialogue then fails to find
		/// among the keys.
		/// </summary>
		protected override string GetNextUnspokenDialogue()
		{
			switch (Mode)
			{
				case ContextualDialogueMode.Random:
					return GetNextRandomUnspokenDialogue();
				case ContextualDialogueMode.RandomRepeated:
					return GetNextRandomDialogue();
				default:
					Log.Error("Dialogue", "Mode not implemented: " + Mode);
					return string.Empty;
			}
		}
		
		public bool IsAvailable(string dialogueKey)
		{
			return IsUnspoken(dialogueKey) && IsUnrestricted(dialogueKey);
		}

		public bool IsUnrestricted(string dialogueKey)
		{
			// Both indexers throw if the key has no entry; OnInitialise creates entries for every
			// non-empty localisation key.
			List<GamePropertyCondition> conditions = _conditions[dialogueKey];
			List<string> evaluators = _evaluators[dialogueKey];
			foreach (GamePropertyCondition condition in conditions)
			{
				// A condition naming a property that GlobalProperties lacks is logged and ignored,
				// so it does not block the key.
				if (!GlobalProperties.Has(condition.Name))
				{
					Log.Error("Dialogue", "Property does not exist with the name '" + condition.Name + "'");
					continue;
				}
				if (!GlobalProperties.Instance[condition.Name].Evaluate(condition))
				{
					return false;
				}
			}
			// Evaluators run in list order; the first invalid or false one rejects the key and the
			// rest are not run.
			foreach (string evaluator in evaluators)
			{
				if (!PRIBEVAN.Dialogue.IsEvaluatorValid(evaluator) || !PRIBEVAN.Dialogue.RunEvaluatorFunction(evaluator))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The chosen key is not removed from the unspoken pool. With no available keys, the error
		/// is logged and an empty string is returned.
		/// </summary>
		private string GetNextRandomDialogue()
		{
			RefreshUnspokenKeys();
			var availableDialogueKeys = _unspokenText.FindAll(IsAvailable);
			Log.ErrorIf("Dialogue", availableDialogueKeys.Count == 0, "There are no available dialogues left for '" + Name + "'");
			if (availableDialogueKeys.Count == 0)
			{
				return string.Empty;
			}
			int choice = _rng.Next(0, availableDialogueKeys.Count);
			return availableDialogueKeys[choice];
		}

		private string GetNextRandomUnspokenDialogue()
		{
			RefreshUnspokenKeys();
			var availableDialogueKeys = _unspokenText.FindAll(IsAvailable);
			// If nothing fits, the pool is reset to every localisation key, bringing back lines
			// already spoken, and filtered once more; the call fails only if that still yields
			// nothing.
			if (availableDialogueKeys.Count == 0)
			{
				ForceRefreshUnspokenKeys();
				availableDialogueKeys = _unspokenText.FindAll(IsAvailable);

				if (availableDialogueKeys.Count == 0)
				{
					Log.Error("Dialogue", "There are no valid dialogue options that fit all conditions for " + Name);
					return string.Empty;
				}
			}

			if (availableDialogueKeys.Count == 0)
			{
				Log.Error("Dialogue", "There are no available dialogues left for '" + Name + "'");
				return string.Empty;
			}
			int choice = _rng.Next(0, availableDialogueKeys.Count);
			string key = availableDialogueKeys[choice];
			// Removing the key keeps it from repeating until the pool is refilled.
			_unspokenText.Remove(key);
			return key;
		}
	}
}
