/*
 * Tracks the child character's active traits and turns its mood evaluators' values into one
 * dominant mood, a runner-up mood and an emotion strength. Each Update prunes and progresses the
 * traits, applies each live trait to the evaluators of the states it influences, and ranks the
 * evaluators' dominance values. It then switches the Character into the winning state unless the
 * child is asleep. LateUpdate publishes each mood's strength to GlobalProperties. Traits persist
 * through Save and Load. OnGameLoaded must run before Update, because it subscribes to the
 * Character's state changes and registers the Day, Chapter and interaction-state listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIBEVAN;
using PRIBEVAN.Storage;
using UnityEngine;
using UnityEngine.Events;
using Partner;

namespace Lantaro.MyChild
{
	public class CharacterMoodMatrix : Singleton<CharacterMoodMatrix>, ISerialisable<CharacterMoodState>, IPersistant
	{
		/// <summary>
		/// The six mood fields below are inspector mirrors that LateUpdate overwrites from each
		/// evaluator's GetStrength every frame, so values typed into them do not last.
		/// </summary>
		[SerializeField] private float _dirtyness;
		[SerializeField] private int _hidingBody;
		[SerializeField] private Character _character;
		[Header("Moods")]
		[Range(0,10)]
		[SerializeField] private float _happy;
		[Range(0,10)]
		[SerializeField] private float _sad;
		[Range(0,10)]
		[SerializeField] private float _anxious;
		[Range(0,10)]
		[SerializeField] private float _angry;
		[Range(0,10)]
		[SerializeField] private float _trauma;
		[Range(0,10)]
		[SerializeField] private float _shame;
		[HideInInspector] public UnityTraitEvent OnNewTraitAdded = new UnityTraitEvent();
		/// <summary>
		/// Cache of mode to state lookups filled lazily by GetState, using CharactermodeComparer so
		/// that enum keys are compared by their integer value.
		/// </summary>
		private Dictionary<CharacterMode, CharacterState> _characterStateMap = new Dictionary<CharacterMode, CharacterState>(CharactermodeComparer.Instance);
		public const int MaxStatBonus = 3;
		
		public Character Character 
		{
			get
			{
				if (_character == null)
				{
					_character = GetComponentInParent<Character>();
				}
				return _character;
			}
		}
		

		private CharacterEvaluator[] _evaluators;

		/// <summary>
		/// Collected once and cached; the true argument includes inactive children, which matters
		/// because CharacterState.Exited deactivates every state's GameObject except the current
		/// one.
		/// </summary>
		public CharacterEvaluator[] AllEvaluators
		{
			get
			{
				if (_evaluators == null)
				{
					_evaluators = Character.gameObject.GetComponentsInChildren<CharacterEvaluator>(true);
				}

				return _evaluators;
			}
		}

		private Live2DController _live2DController;
		private List<Lantaro.MyChild.Model.Trait> _activeTraits;

		private Live2DController Live2D
		{
			get
			{
				if (_live2DController == null)
				{
					_live2DController = FindObjectOfType<Live2DController>();
				}
				return _live2DController;
			}
		}
		public IEnumerable<Lantaro.MyChild.Model.Trait> Traits
		{
			get { return _activeTraits; }
		}

		[Header("Interaction")]
		[SerializeField] private Model.InteractionState _currentInteractionState;
		[SerializeField] private Model.InteractionState _lastInteractionState;
		
		[Header("DominantState")]
		[SerializeField] private CharacterMode _currentDominantState;
		[Range(0,10)]
		[SerializeField] private float _currentDominance;
		[Header("ChasingState")]
		[SerializeField] private CharacterMode _currentChasingState;
		[Range(0,10)]
		[SerializeField] private float _currentChasingDominance;
		[Header("Resultant Emotion")]
		[SerializeField] private CharacterEmotionStrength _currentEmotion;
		[Tooltip("0 = Blank, 1 = Mild, 2-3 = Moderate, 4+ = Strong")]
		[Range(0,10)]
		[SerializeField] private int _currentEmotionStrength;

		/// <summary>
		/// Fixed persistence key shared by every instance; the setter discards any assigned value.
		/// </summary>
		public string PersistantInstanceID
		{
			get { return "CharacterMatrix"; }
			set { }
		}

		string IPersistant.PersistantInstanceID {
			get { return PersistantInstanceID; }
		}

		public enum CharacterEmotionStrength
		{
			Neutral,
			Mild,
			Moderate,
			Strong
		}
        
		public CharacterMode CurrentDominantState => _currentDominantState;
		public CharacterMode CurrentChasingState => _currentChasingState;
		public CharacterEmotionStrength EmotionalStrength => _currentEmotion;
		public int CurrentEmotionStrength => _currentEmotionStrength;

		/// <summary>
		/// Walks backwards because RemoveTrait takes items out of _activeTraits, and a forward
		/// index would skip the element after each removal.
		/// </summary>
		private void PruneActiveTraits()
		{
			for (int i = _activeTraits.Count - 1; i >= 0; i--)
			{
				Model.Trait trait = _activeTraits[i];
				if (trait.HasExpired)
				{
					RemoveTrait(trait.Name);
				}
                // We dont need to save completed traits.
                else if (trait.ProgressTracker != null)
                {
                    if (trait.ProgressTracker.HasCompleted)
                    {
                        RemoveTrait(trait.Name);
                    }
                    // Sanity check, because this isn't very accurate
                    else if (trait.ProgressTracker.Elapsed == trait.ProgressTracker.Duration)
                    {
                        RemoveTrait(trait.Name);
                    }
                }
			}
		}

		/// <summary>
		/// Prunes first so finished traits are not written, then hands the live list itself to the
		/// save object; returns false only when the list is null.
		/// </summary>
		public bool Save(CharacterMoodState obj)
		{
			PruneActiveTraits();
			obj.Traits = _activeTraits;
			return _activeTraits != null;
		}

		/// <summary>
		/// The loaded list replaces the current one outright, then finished traits are pruned and
		/// every survivor is restarted with Start(true).
		/// </summary>
		public bool Load(CharacterMoodState obj, int saveFileDataVersion)
		{
			_activeTraits = obj.Traits;
			PruneActiveTraits();
			for (int i = _activeTraits.Count - 1; i > -1; i--)
			{
				_activeTraits[i].Start(true);
			}
			return _activeTraits != null;
		}

		protected override void OnAwake()
		{
			base.OnAwake();
			_activeTraits = new List<Lantaro.MyChild.Model.Trait>();
		}

		protected override void OnRegister()
		{
			base.OnRegister();
			// Normal regsiter of CMM messes with GST.
			Game.Register(this, false);
		}
		
 		/// <summary>
 		/// Runs the same cleanup as OnDestroy right away, then removes this component from its
 		/// GameObject.
 		/// </summary>
 		public override void PreGameReset()
		{
			base.PreGameReset();
			OnDestroy();
			Destroy(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			_character = null;
			if (_activeTraits != null) _activeTraits.Clear();
		}
		
		/// <summary>
		/// A repeated value returns early, so _lastInteractionState always holds the previous
		/// distinct state. Any state other than Sleeping clears IsSleeping and sets Mood from the
		/// character's gradual mood, which happens before the switch, so an unhandled state still
		/// gets those writes before the error is logged.
		/// </summary>
		public void OnInteractionChanged(GameProperty interactionProperty)
		{
			Model.InteractionState interactionState = interactionProperty.Get<Model.InteractionState>();
			if (interactionState == _currentInteractionState) return;
			
			_lastInteractionState = _currentInteractionState;
			_currentInteractionState = interactionState;
			
			
			if (interactionState != Model.InteractionState.Sleeping)
			{
				GlobalProperties.Set("IsSleeping", false);

				Mood newMood = Character.GetGradualMoodOfCurrentState();
				GlobalProperties.Set("Mood", newMood);

			}
			
			switch (interactionState)
			{
				case Model.InteractionState.Normal:
					break;
				case Model.InteractionState.Sleeping:
					GlobalProperties.Set("IsSleeping", true);
					GlobalProperties.Set("Mood", Mood.Sleeping);
					break;
				default:
					Log.Error("State", typeof(Model.InteractionState).Name + " type not implemented: " + interactionState, this);
					break;
			}
		}
		
		/// <summary>
		/// Makes the scene match the loaded current state: every other state is Exited, the current
		/// one is Entered, and OnEnteredState then enables or disables traits for it. The
		/// interaction state is read directly here rather than through OnInteractionChanged, so
		/// loading does not write IsSleeping or Mood.
		/// </summary>
		protected override void OnGameLoaded()
		{
			base.OnGameLoaded();
			
			Character.OnEntered += OnEnteredState;
			Character.OnExited += OnExitedState;

			CharacterMode state = Character.CurrentStateID;
			foreach (ISimpleState<CharacterMode> characterState in Character.States)
			{
				if (characterState.StateID != state)
				{
					characterState.Exited();
				}
				else
				{
					characterState.Entered();
				}
			}
			OnEnteredState(state);

			PruneActiveTraits();
			for (int i = _activeTraits.Count - 1; i > -1; i--)
			{
				_activeTraits[i].Start(false);
			}
			
			// Same defaults that Update uses before it ranks the evaluators.
			_currentDominantState = CharacterMode.Happy;
			_currentChasingState = CharacterMode.Sad;
			
			GlobalProperties.Register("Day", OnDayChange);
			GlobalProperties.Register("Chapter", OnChapterChange);

			_currentInteractionState = GlobalProperties.Get<Model.InteractionState>("ChildInteractionState", Model.InteractionState.Normal);
			GlobalProperties.Register("ChildInteractionState", OnInteractionChanged);
		}

		/// <summary>
		/// Ignored until the service pulse has finished, so a Day change during loading does not
		/// remove traits. Traits marked EndsAfter.Day are removed by name, iterating backwards as
		/// removal shrinks the list.
		/// </summary>
		private void OnDayChange(GameProperty property)
		{
			if (!ServiceManager.Instance.FinishedPulse) return;
			for (int i = _activeTraits.Count - 1; i >= 0; i--)
			{
				Model.Trait trait = _activeTraits[i];
				if (trait.EndsAfter == Model.EndsAfter.Day)
				{
					RemoveTrait(trait.Name);
				}
			}
			
			Dictionary<string, object> ev = new Dictionary<string, object>
			{
				{"Day", GlobalProperties.Get("Day", 0)},
				{"Cash", GlobalProperties.Get("Cash", 0)},
				{"Comfort" , MyChildProperty.Comfort},
				{"Fullness" , MyChildProperty.Fullness },
				{"Cleanliness" , MyChildProperty.Cleanliness},
				{"Dominant" , _currentDominantState},
				{"Chasing" , _currentChasingState},
				{"EmotionStrength" , _currentEmotionStrength},
				{"Emotion" , _currentEmotion},
				{"Happiness" , GlobalProperties.Get("Happiness", 0f)},
				{"Anger" , GlobalProperties.Get("Anger", 0f)},
				{"Anxiety" , GlobalProperties.Get("Anxiety", 0f)},
				{"Sadness" , GlobalProperties.Get("Sadness", 0f)},
				{"Trauma" , GlobalProperties.Get("Trauma", 0f)},
				{"Shame" , GlobalProperties.Get("Shame", 0f)}
			};
		}
		
		/// <summary>
		/// Same pattern as OnDayChange for traits that end after a Chapter.
		/// </summary>
		private void OnChapterChange(GameProperty property)
		{
			if (!ServiceManager.Instance.FinishedPulse) return;
			for (int i = _activeTraits.Count - 1; i >= 0; i--)
			{
				Model.Trait trait = _activeTraits[i];
				if (trait.EndsAfter == Model.EndsAfter.Chapter)
				{
					RemoveTrait(trait.Name);
				}
			}
		}

		protected override void OnReset()
		{
			_character = GetComponentInParent<Character>();
		}

		/// <summary>
		/// Called on each state entry and once from OnGameLoaded. A trait whose DisabledIn list
		/// contains the new mode is disabled, and every other trait is re-enabled, so a trait
		/// disabled in one mode comes back when the character leaves that mode.
		/// </summary>
		private void OnEnteredState(CharacterMode characterMode)
		{
			foreach (Model.Trait trait in Traits)
			{
				if (trait.DisabledIn.Contains(characterMode))
				{
					trait.Disable();
				}
				else
				{
					trait.Enable();
				}
			}
		}

		private void OnExitedState(CharacterMode characterMode)
		{
			// we don't handle anything at this point.
		}

		/// <summary>
		/// Re-adding a trait that is already active removes and stops the old instance, then
		/// recurses once. The recursive call finds no match and creates a fresh copy through
		/// addNewTrait. If the removal left a trait with that name in the list, the method logs an
		/// error and returns rather than recursing forever.
		/// </summary>
		public void AddTrait(string traitName)
		{
			Model.Trait match = _activeTraits.FindNamed(traitName);
			if (match == null)
			{
				addNewTrait(traitName);
				return;
			}
			// Because adding the same trait again will replace the old one, and reset its damn timer.
			RemoveTrait(match.Name);
			Model.Trait nextMatch = _activeTraits.FindNamed(traitName);
			if (nextMatch != null)
			{
				Log.Error("Traits", "Trait was not removed, this will cause recursion");
				return;
			}
			AddTrait(match.Name);
		}

		/// <summary>
		/// The rule's trait is round-tripped through JSON so the active trait is a separate
		/// instance, and starting or progressing it leaves the rule definition untouched. An
		/// unknown name logs an error and adds nothing.
		/// </summary>
		private void addNewTrait(string name)
		{
			Model.Trait ruleTrait = GameRules<MyChildRules>.Get<Model.Trait>(name, false);
			if (ruleTrait == null)
			{
				Log.Error("Trait", "Could not find trait in trait rules: " + name, this);
				return;
			}
			ruleTrait = SaveUtil.Deserialize<Model.Trait>(SaveUtil.Serialize<Model.Trait>(ruleTrait, StorageFormat.Json), StorageFormat.Json);
			ruleTrait.Start(false);
			ruleTrait.OnCompletedOrStopped += OnTraitComplete;
			_activeTraits.Add(ruleTrait);
			if (OnNewTraitAdded != null) OnNewTraitAdded.Invoke(ruleTrait);
		}
		

		/// <summary>
		/// Fired by the trait itself. It unsubscribes, drops the trait from the list, and clears
		/// the trait from the debug values of each influenced state's evaluator.
		/// </summary>
		private void OnTraitComplete(Model.Trait trait)
		{
			trait.OnCompletedOrStopped -= OnTraitComplete;
			_activeTraits.Remove(trait);
			foreach (Model.TraitInfluencer influencer in trait.Influences)
			{
				Character.GetState<CharacterState>(influencer.State).Evaluator.RemoveTraitFromDebugValues(trait);
			}
		}

		/// <summary>
		/// When traitName matches a label value, case-insensitively, any active trait with that
		/// name or label counts, applied or not. Otherwise only a trait found by exact name counts,
		/// and only while IsApplied.
		/// </summary>
		public bool HasTraitOrTraitWithLabel(string traitName)
		{
			if (Labels.Values.Contains(traitName, StringComparer.OrdinalIgnoreCase))
			{
				return _activeTraits
					.Find((trait) => trait.Name.Equals(traitName, StringComparison.OrdinalIgnoreCase) ||
					          trait.HasLabel(traitName, StringComparison.InvariantCultureIgnoreCase)) != null;
			}

			Model.Trait traitInList = _activeTraits.FindNamed(traitName);
			return traitInList != null && traitInList.IsApplied;
		}
		
		/// <summary>
		/// Safe to call for a trait that is already gone, and returns early before OnAwake has
		/// created the list.
		/// </summary>
		public void RemoveTrait(string traitName)
		{
			if (_activeTraits == null) return;
			Model.Trait trait = _activeTraits.FindNamed(traitName);
			// TIMER UI can order removal before character update, so don't remove twice
			if (trait == null)
			{
				return;
			}
			trait.Stop();
			_activeTraits.Remove(trait);
		}
		
		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		public void DebugTraits()
		{
		}

		private void LateUpdate()
		{
			CalculateModeStrengthAndSaveToProperty(ref _happy, CharacterMode.Happy, "Happiness");
			CalculateModeStrengthAndSaveToProperty(ref _angry, CharacterMode.Angry, "Anger");
			CalculateModeStrengthAndSaveToProperty(ref _anxious, CharacterMode.Anxious, "Anxiety");
			CalculateModeStrengthAndSaveToProperty(ref _sad, CharacterMode.Sad, "Sadness");
			CalculateModeStrengthAndSaveToProperty(ref _trauma, CharacterMode.Trauma, "Trauma");
			CalculateModeStrengthAndSaveToProperty(ref _shame, CharacterMode.Shame, "Shame");
		}

		/// <summary>
		/// First lookup for a mode asks the Character and caches the result; later lookups read the
		/// dictionary.
		/// </summary>
		public CharacterState GetState(CharacterMode mode)
		{
			if (!_characterStateMap.ContainsKey(mode))
				_characterStateMap.Add(mode, Character.GetState<CharacterState>(mode));
			return _characterStateMap[mode];
		}

		/// <summary>
		/// Writes the global property only when the strength changed by more than Mathf.Epsilon,
		/// and scales it by 0.1, so a strength of 7 is published as 0.7.
		/// </summary>
		public void CalculateModeStrengthAndSaveToProperty(ref float floatProperty, CharacterMode mode, string propertyName)
		{
			float old = floatProperty;
			floatProperty = GetState(mode).Evaluator.GetStrength();
			float diff = Mathf.Abs(old - floatProperty);
			if (diff > Mathf.Epsilon)
			{
				GlobalProperties.Set(propertyName, 0.1f * floatProperty);
			}
		}

		/// <summary>
		/// Does nothing until the services have loaded. Evaluator dominance is refreshed only at
		/// the very end, so the ranking below reads the values from the previous frame's
		/// UpdateDominance.
		/// </summary>
		public void Update()
		{
			if (!ServiceManager.Instance.IsLoaded) return;
			PruneActiveTraits();
			Character character = Character;
			CharacterEvaluator[] evaluators = AllEvaluators;
		
			// A trait with no Influences is dropped from the list without Stop being called. An
			// expired trait stays in the list this frame but is not applied.
			for (int i = _activeTraits.Count - 1; i >= 0; i--)
			{
				Model.Trait trait = _activeTraits[i];
				trait.Progress();
				if (trait.Influences == null)
				{
					_activeTraits.Remove(trait);
				}
				else if (!trait.HasExpired)
				{
					foreach (Model.TraitInfluencer influenceInfo in trait.Influences)
					{
						CharacterState mood = GetState(influenceInfo.State);
						mood.Evaluator.ApplyTrait(trait);
					}
				}
			}

			// Dominance 
		
			_currentChasingState = CharacterMode.Sad;
			_currentChasingDominance = 0f;
			_currentDominance = 0f;
			_currentDominantState = CharacterMode.Happy;
			
			// One pass keeps the top two. A state matching the current leader only updates the
			// leader's value, a value at least equal to the leader takes first place and pushes
			// the old leader to second, and a value at least equal to second replaces second. With
			// Happy 2, Sad 5 and Angry 3 in that order, Happy leads at 2, Sad then leads at 5 with
			// Happy second at 2, and Angry replaces Happy as second at 3.
			foreach (CharacterEvaluator evaluator in evaluators)
			{
				float localDominance = evaluator.Dominance;
				CharacterMode localState = evaluator.GetState().StateID;
				// Currently defaulting states to whichever currently has a greater value than others
				// NOTE: This means that if values are negative, it may end up defaulting to states we don't want.
				if (localState == _currentDominantState)
				{
					_currentDominance = localDominance;
				}
				else if (localDominance >= _currentDominance)
				{
					_currentChasingDominance = _currentDominance;
					_currentChasingState = _currentDominantState;
					_currentDominantState = localState;
					_currentDominance = localDominance;
				}
				else if (localDominance >= _currentChasingDominance)
				{
					_currentChasingDominance = localDominance;
					_currentChasingState = localState;
				}
			}

			// If no evaluator pushed the lead above 0 and another state still won, Happy takes
			// over as dominant with its strength rather than its dominance, and the previous
			// winner becomes the chasing state.
			float happyValue = GetState(CharacterMode.Happy).Evaluator.GetStrength();
			if (_currentDominance == 0 && _currentDominantState != CharacterMode.Happy)
			{
				_currentChasingDominance = _currentDominance;
				_currentChasingState = _currentDominantState;
				_currentDominantState = CharacterMode.Happy;
				_currentDominance = happyValue;
			}

			if (_currentChasingState == _currentDominantState)
			{
				Log.ErrorOnce("Buffs", "Invalid " + _currentChasingState + "State", "Dominant and Chasing states are the same", this);
			}
			
			// Both values are clamped to 0..10 before they feed the emotion strength.
			_currentDominance =
				Mathf.Clamp(_currentDominance, 0f, 10f);
			_currentChasingDominance =
				Mathf.Clamp(_currentChasingDominance, 0f, 10f);
			

			CalcuateEmotionalStrengths(_currentDominance, _currentChasingDominance, _currentDominantState, _currentChasingState);

			
			// if dominant state has changed
			if (character.CurrentStateID != _currentDominantState)
			{
				if (GlobalProperties.Get("ChildInteractionState", Model.InteractionState.Normal) !=
					Model.InteractionState.Sleeping)
				{
					character.SetState(_currentDominantState);
				}
			}
			
			// update dominance last, after all interactions.
			foreach (CharacterEvaluator evaluator in evaluators)
			{
				evaluator.UpdateDominance();
			}
		}

		/// <summary>
		/// Strength is the gap between the leader's and the runner-up's dominance, clamped to 0..10
		/// and rounded. Example, non-neutral: 7 and 2 give 5, which is above 3, so Strong; 4 and 2
		/// give 2, so Moderate.
		/// </summary>
		private void CalcuateEmotionalStrengths(float dominantDominance, float chasingDominance, CharacterMode dominantState, CharacterMode chasingState)
		{
			// With Neutral on either side, a gap that rounds to 1 or less is Mild. For example, 5
			// and 3.6 give 1.4, which rounds to 1, so Mild.
			if (dominantState == CharacterMode.Neutral || chasingState == CharacterMode.Neutral)
			{
				float value = dominantDominance - chasingDominance;
				value = Mathf.Clamp(value, 0, 10);
				_currentEmotionStrength = Mathf.RoundToInt(value);
				if (_currentEmotionStrength <= 1)
				{
					_currentEmotion = CharacterEmotionStrength.Mild;
				}
				else if (_currentEmotionStrength <= 3)
				{
					_currentEmotion = CharacterEmotionStrength.Moderate;
				}
				else
				{
					_currentEmotion = CharacterEmotionStrength.Strong;
				}
				return;
			}

			float dominanceDifference = (dominantDominance) - (chasingDominance);
			
			// Technically, we only have 0-10 possible strengths,
			// but 10 isn't really a "strong" emotional expression,
			// even if they're completely locked in that state.
			dominanceDifference = Mathf.Clamp(dominanceDifference, 0, 10);
			_currentEmotionStrength = Mathf.RoundToInt(dominanceDifference);
			if (_currentEmotionStrength <= 3)
			{
				_currentEmotion = CharacterEmotionStrength.Moderate;
			}
			else _currentEmotion = CharacterEmotionStrength.Strong;
		}
	}
	
	/// <summary>
	/// Equality and hashing use the enum's integer value directly; the map in CharacterMoodMatrix
	/// is built with the shared Instance.
	/// </summary>
	class CharactermodeComparer : IEqualityComparer<CharacterMode>
	{
		public static readonly CharactermodeComparer Instance = new CharactermodeComparer();

		public bool Equals(CharacterMode x, CharacterMode y)
		{
			return x == y;
		}

		public int GetHashCode(CharacterMode obj)
		{
			return (int) obj;
		}
	}
}
