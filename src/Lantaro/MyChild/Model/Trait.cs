/*
 * A named rule describing a character trait that, once started, stays applied either indefinitely
 * (persistent) or for a duration counted in in-game days, with influences on character modes.
 * Start records the day and portion it was applied, creates a ProgressTracker whose completion
 * calls Expire, and runs the start macros; Progress copies the tracker's elapsed time into
 * TimeActive. Expire, reached on completion or through Stop, runs the finish macros, raises
 * OnCompletedOrStopped and drops the tracker. Macros are space-separated command strings run as
 * coroutines through the dialogue service's macro executors.
 */
using System;
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;
using Partner;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Lantaro.MyChild.Model
{
	[DataModel]
	public class Trait : AbstractRule, ITrait, ILabelled
	{
		public const float MaxDuration = 1000f;
		
		[JsonProperty] public int DayApplied { get; private set; }
		[JsonProperty] public float DayAppledPeriod { get; private set; }
		public float Duration { get; protected set; }
		public float TimeActive { get; private set; }
		
		[JsonProperty] public EndsAfter EndsAfter { get; private set; }
		public List<TraitInfluencer> Influences { get; private set; }	
		
		public List<CharacterMode> DisabledIn { get; private set; }
		
		[JsonProperty("OnStart")]
		List<string> _onStartMacros { get; set; }

		[JsonProperty("OnFinish")]
		List<string> _onFinishMacros { get; set; }
		
		[JsonIgnore]
		public ProgressTracker ProgressTracker { get; private set; }

		readonly string _toStringFormat = "Name: {0}\nDuration: {1}\nIsPersistent: {2}\nElapsed: {3}" +
		                                  "\nIsActive: {4}\nInfluences: \n{5}";

		/// <summary>
		/// Triggered when the trait has either completed normally or been stopped
		/// prematurely. TraitService queues this for removal. 
		/// </summary>
		[JsonIgnore]
		public Action<Trait> OnCompletedOrStopped;
		
		/// <summary>
		/// Builds a persistent trait: its Duration is set to MaxDuration and GetProgress reports 0
		/// for it. Macro strings are trimmed of surrounding whitespace.
		/// </summary>
		public static Trait Create(string name, EndsAfter endsAfter, bool isApplied, List<string> labels, 
			List<TraitInfluencer> influences, List<CharacterMode> disabledIn, List<string> onStartMacros,
			List<string> onFinishMacros)
		{
			var trait = new Trait
			{
				Name = name,
				IsApplied = isApplied,
				IsPersistent = true,
				Duration = MaxDuration,
				EndsAfter = endsAfter,
				_labels = labels,
				Influences = influences,
				DisabledIn = disabledIn,
				
				_onStartMacros = new List<string>(),
				_onFinishMacros = new List<string>(),
			};

			foreach (var m in onStartMacros)
			{
				trait._onStartMacros.Add(m.Trim());
			}
			
			foreach (var m in onFinishMacros)
			{
				trait._onFinishMacros.Add(m.Trim());
			}
			
			return trait;
		}
		
		/// <summary>
		/// Builds a timed trait that ends after the given duration in days.
		/// </summary>
		public static Trait Create(string name, float duration, EndsAfter endsAfter, bool isApplied,
			List<string> labels, List<TraitInfluencer> influences, List<CharacterMode> disabledIn, List<string> onStartMacros,
			List<string> onFinishMacros)
		{
			var trait = new Trait
			{
				Name = name,
				Duration = duration,
				IsApplied = isApplied,
				IsPersistent = false,
				_labels = labels,
				Influences = influences,
				DisabledIn = disabledIn,
				EndsAfter = endsAfter,
				
				_onStartMacros = new List<string>(),
				_onFinishMacros = new List<string>(),
			};

			foreach (var m in onStartMacros)
			{
				trait._onStartMacros.Add(m.Trim());
			}
			
			foreach (var m in onFinishMacros)
			{
				trait._onFinishMacros.Add(m.Trim());
			}
			
			return trait;
		}

		public bool IsApplied { get; private set; }
		public bool IsPersistent { get; private set; }

		[JsonProperty]
		public bool HasExpired { get; private set; }

		[JsonProperty("Labels")]
		protected List<string> _labels { get; set; }
		
		[JsonIgnore]
		public IEnumerable<string> Labels => _labels;

		public IEnumerable<string> OnStartMacros => _onStartMacros;
		public IEnumerable<string> OnFinishMacros => _onFinishMacros;

		public bool IsActive { get; private set; }
		
		protected override void OnInitialise()
		{
			base.OnInitialise();

			if (DisabledIn == null)
			{
				DisabledIn = new List<CharacterMode>();
			}

			if (Influences == null)
			{
				Influences = new List<TraitInfluencer>();
			}
		}
		
		public float GetTimeRemaining()
		{
			return Duration - TimeActive;
		}

		public string GetTimeRemainingString()
		{
			// For Duration 3 and TimeActive 1.5 this reads "1.5d / 3d (50%)" when the tracker
			// reports half progress.
			return GetTimeRemaining().ToString() + "d / " + Duration.ToString() + "d (" +
			                   (GetProgress() * 100) + "%)";
		}

		public virtual float GetProgress()
		{
			// Persistent traits report 0 and expired ones 1; otherwise the tracker's clamped
			// Elapsed / Duration is used.
			if (IsPersistent)
			{
				return 0;
			}

			if (HasExpired)
			{
				return 1;
			}

			if (ProgressTracker == null)
			{
				Log.Error(nameof(Buff),"Buff has no progress tracker: " + Name);
				return 0;
			}
			
			return ProgressTracker.GetProgress();
		}

		protected override void OnProcess()
		{
			base.OnProcess();
			
			if (_onStartMacros == null)
			{
				_onStartMacros = new List<string>();
			}

			if (_onFinishMacros == null)
			{
				_onFinishMacros = new List<string>();
			}
		}
		
		protected override void OnPostProcess()
		{
			base.OnPostProcess();
			foreach (var influencer in Influences)
			{
				influencer.PostProcess();	
			}
		}

		public void Progress()
		{
			if (HasExpired) return;
			if (ProgressTracker == null)
			{
				Log.ErrorOnce(nameof(Trait), Name + ":Progress()", "Trait " + Name + " has no ProgressTracker");
				return;
			}

			// TimeActive only follows the tracker when this is called; time changes do not update
			// it on their own.
			TimeActive = ProgressTracker.Elapsed; 
		}

		public void Start(bool isRestart = false)
		{
			// A normal start of an already applied trait does nothing; a restart goes ahead even
			// when applied.
			if (!isRestart && IsApplied)
			{
				return;
			}
			
			HasExpired = false;
			IsApplied = true;
			
			// A restart keeps the saved TimeActive, DayApplied and DayAppledPeriod so the new
			// tracker resumes from the first start; a fresh start records the current day and
			// time-of-day portion.
			if (!isRestart)
			{
				TimeActive = 0f;
				DayApplied = Singleton<GameTimeService>.Instance.Day;
				DayAppledPeriod = ProgressTracker.GetTimeOfDayPercentage(Singleton<GameTimeService>.Instance.PeriodOfDay);
			}
			
			// Expire is the completion callback, so the trait expires once the tracker's elapsed
			// days reach Duration.
			ProgressTracker = new ProgressTracker(Duration, TimeActive, DayApplied, DayAppledPeriod, Expire);

			Enable();
			
			if (!isRestart)
			{
				//Only run on start macros if the trait was newly created
				RunMacros(OnStartMacros);
			}
		}

		public void Stop()
		{
			Expire();
		}

		public void Enable()
		{
			if (IsActive)
			{
				return;
			}
			IsActive = true;

		}

		public void Disable()
		{
			if (!IsActive)
			{
				return;
			}
			IsActive = false;
		}

		void Expire()
		{
			// Guarded so the finish macros and OnCompletedOrStopped run at most once per start,
			// whether reached through Stop or through the tracker.
			if (HasExpired) return;

			HasExpired = true;
			IsActive = false;
			IsApplied = false;

			RunMacros(OnFinishMacros);
			
			OnCompletedOrStopped?.Invoke(this);

			// The tracker is dropped last, so GetProgress afterwards relies on HasExpired to
			// return 1.
			ProgressTracker = null;
		}

		void RunMacros(IEnumerable<string> macros)
		{
			var macroSettings = Singleton<DialogueService>.Instance.Settings.MacroSettings;
			foreach (var macro in macros)
			{
				// The first space-separated word names the executor to look up; the whole word
				// array, name included, is passed to it.
				var words = macro.Split(separator:' ');
				var executor = macroSettings.GetMacroExecutor<MacroExecutor>(words[0]);
				if (executor == null)
				{
					Log.Error(nameof(Buff),"Macro named: " + words[0]+" does not exist. Could not trigger macro in: " + Name);
					continue;
				}
				// Executors run as coroutines on the GameManager, so their work may finish after
				// this method returns.
				Singleton<GameManager>.Instance.StartCoroutine(executor.Execute(words));
			}
		}
		
		public bool HasInfluence(CharacterMode mode)
		{
			return FindInfluence(mode, out _);
		}
		
		public bool FindInfluence(CharacterMode mode, out TraitInfluencer influence)
		{
			foreach (var influencer in Influences)
			{
				// Returns the first influencer whose State matches; any later ones for the same
				// mode are ignored.
				if (influencer.State == mode)
				{
					influence = influencer;
					return true;
				}
			}

			influence = default;
			return false;
		}
		
		public override string ToString()
		{
			return string.Format(_toStringFormat, Name, Duration, IsPersistent, TimeActive, IsActive,
				Influences.ToString());
		}

		public static bool Persistant(ITrait trait)
		{
			return trait.IsPersistent;
		}

		public static bool Active(ITrait trait)
		{
			return trait.IsActive;
		}
	}
}
