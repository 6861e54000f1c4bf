/*
 * Base rule for dialogue variants kept as index-aligned lists of localisation keys, texts and
 * localisation contexts. A pool of unspoken keys is drained as lines are chosen and is refilled
 * with a copy of all keys when it runs empty. GetDialogue takes a key from the overridable
 * GetNextUnspokenDialogue, finds its index among the localisation keys and returns the text at
 * that index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

namespace Lantaro.MyChild
{
	public abstract class VariantDialogue : AbstractRule, IVariantDialogue
	{
		[JsonIgnore]
		protected Random _rng;
		[JsonProperty]
		public bool IsLocalised { get; private set; }
		
		[JsonProperty("LocContexts")]
		protected List<string> _locContexts { get; set; }
		[JsonProperty("Localisation")]
		protected List<string> _localisationKeys { get; set; }
		[JsonProperty("Text")]
		protected List<string> _text { get; set; }
		[JsonProperty("Unspoken")]
		protected List<string> _unspokenText { get; set; }

		[JsonIgnore]
		public IEnumerable<string> LocContexts { get { return _locContexts; } }
		[JsonIgnore]
		public IEnumerable<string> Keys { get { return _localisationKeys; } }
		[JsonIgnore]
		public IEnumerable<string> Text { get { return _text; } }
		[JsonIgnore]
		public IEnumerable<string> UnspokenText { get { return _unspokenText; } }
		
		public bool IsUnspoken(string dialogueKey)
		{
			return _unspokenText.Contains(dialogueKey);
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();
			if (_text == null)
			{
				_text = new List<string>();
			}
			// The generator is seeded from the hash of the current date-time string. The unspoken
			// pool is serialized, so a saved pool is kept and is refilled only when null or empty.
			_rng = new Random(DateTime.Now.ToString().GetHashCode());
			if (_unspokenText.IsNullOrEmpty())
			{
				ForceRefreshUnspokenKeys();
			}
		}
		
		public string GetLocalisationContextAt(int index)
		{
			if (_locContexts.ExistsAt(index))
			{
				return _locContexts[index];
			}
			Log.Error("No localisation context at index " + index + " for rule: " + Name);
			return string.Empty;
		}

		public string GetLocalisationKeyAt(int index)
		{
			if (_localisationKeys.ExistsAt(index))
			{
				return _localisationKeys[index];
			}
			Log.Error("No localisation key at index " + index + " for rule: " + Name);
			return string.Empty;
		}

		public string GetTextAt(int index)
		{
			if(_text.ExistsAt(index))
			{
				return _text[index];
			}
			Log.Error("No text at index " + index + " for rule: " + Name);
			return string.Empty;
		}

		public void AddLocalisations(bool isLocalised, IEnumerable<string> contexts)
		{
			_locContexts = new List<string>(contexts);
			IsLocalised = isLocalised;
		}

		public string GetDialogue()
		{
			string localisationKey = GetNextUnspokenDialogue();
			int index = _localisationKeys.IndexOf(localisationKey);
			// A key with no match, such as the empty string ContextualDialogue returns when
			// nothing fits, yields the literal "Error".
			if (index == -1)
			{
				Log.Error("Could not find index of localisation key: " + localisationKey);
				return "Error";
			}
			string text = _text[index];

			//in Chinese the 'End' rule's text shows a '.' instead of a '。'
			if(Name == "End" && text == "." && LocalisationService.Instance.Language == "Chinese") {
				text = "。";
			}

			return text;
		}

		protected virtual string GetNextUnspokenDialogue()
		{
			return GetNextRandomUnspokenDialogue();
		}

		private string GetNextRandomUnspokenDialogue()
		{
			RefreshUnspokenKeys();
			// Picking by index and then removing that entry means each key is spoken once per
			// refill of the pool.
			int choice = _rng.Next(0, _unspokenText.Count);
			string key = _unspokenText[choice];
			_unspokenText.RemoveAt(choice);
			return key;
		}

		protected void RefreshUnspokenKeys()
		{
			if (_unspokenText.IsNullOrEmpty())
			{
				ForceRefreshUnspokenKeys();
			}
		}
		protected void ForceRefreshUnspokenKeys()
		{
			// The copy keeps removals from the pool from changing the key list.
			_unspokenText = new List<string>(_localisationKeys);
			Log.ErrorIf("Dialogue", _localisationKeys.IsEnumerableNullOrEmpty(), "There are is dialogue for '" + Name + "' for the dialogue " + Name);
		}
	}
}
