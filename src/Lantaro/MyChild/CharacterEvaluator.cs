/*
 * Collects trait influences on one character state into a dominance value, which becomes that
 * state's strength. Callers run ApplyTrait for each trait, adding clamped contributions and
 * recording each trait's share in DebugValues. UpdateDominance then moves the clamped total into
 * _strength and zeroes the accumulator. Character reads GetStrength when grading moods.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using Partner;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.Events;
using SRDebugger.Services;
using Rewired;

namespace Lantaro.MyChild
{
    public class CharacterEvaluator : ManagedBehaviour
    {
        [SerializeField]
        private CharacterState _state;

        [Range(1f, 10f)]
        [SerializeField]
        private float _strength;

        [SerializeField]
        private StringFloatDictionary _debugValues;

        private float _dominance;
        public StringFloatDictionary DebugValues
        {
            get
            {
				// Keeping lazy initialization here because of possible external class deserializing this component
				if (_debugValues == null)
				{
					_debugValues = new StringFloatDictionary();
				}

                return _debugValues;
            }
        }

		protected override void OnReset()
		{
			_state = GetComponent<CharacterState>();
		}

		protected override void OnAwake()
        {
            base.OnAwake();
            _debugValues = new StringFloatDictionary();
        }

        protected override void OnGameLoaded()
        {
            base.OnGameLoaded();
        }

        public float Dominance
        {
            get { return _dominance; }

            // Truncated to one decimal on every assignment, including after each += in ApplyTrait.
            private set { _dominance = value.Truncate(1); }
        }

        public void UpdateDominance()
        {
            // Negative totals become 0, below the inspector's 1–10 range for _strength.
            _strength = Mathf.Clamp(Dominance, 0f, 10f);
            Dominance = 0f;
        }

        public float GetStrength()
        {
            return _strength;
        }

        public string GetStateName()
        {
            return _state.name;
        }

        public CharacterState GetState()
        {
            return _state;
        }

        public void RemoveTraitFromDebugValues(ITrait trait)
        {
            if (DebugValues.ContainsKey(trait.Name))
            {
                DebugValues.Remove(trait.Name);
            }
        }

        private float GetInfluenceEnd(ITrait trait, ref TraitInfluencer influencer)
        {
            // Returns the influencer's share of the trait duration. An influencer duration of 2 on
            // a trait of 8 gives 0.25, so the trait stops contributing once progress passes 0.25.
            return Mathf.Clamp(influencer.Duration, 0f, trait.Duration) / trait.Duration;
        }

        public void ApplyTrait(ITrait trait)
        {
            TraitInfluencer influencer;

            if (trait.FindInfluence(_state.StateID, out influencer))
            {
                if (influencer.IsZero)
                {
                    return;
                }

                if (!DebugValues.ContainsKey(trait.Name))
                {
                    DebugValues.Add(trait.Name, 0f);
                }

                float dominance = 0f;
                float progress = trait.GetProgress();
                float influenceEnd = GetInfluenceEnd(trait, ref influencer);

                // After the influence window, the trait's debug entry is zeroed and nothing is
                // added.
                if (progress > influenceEnd)
                {
                    DebugValues[trait.Name] = 0f;
                    return;
                }

                if (influencer.Curve != null)
                {
                    // The curve value is clamped to 0–1, truncated, then multiplied by Amount. For
                    // example, 0.57 becomes 0.5, and with Amount 6 the contribution is 3.
                    dominance = Mathf.Clamp(Mathf.Clamp(influencer.Curve.Evaluate(progress), 0f, 1f).Truncate(1) * influencer.Amount, -10f, 10f);
                }
                else
                {
                    dominance = Mathf.Clamp(influencer.Amount, -10f, 10f);
                }

                Dominance += dominance;
                DebugValues[trait.Name] = dominance;
            }
        }
    }
}
