/*
 * Holds the start-of-day settings for one numbered day as a named rule: the period and minor step
 * the day starts at, whether overtime is allowed, startup events, setup macros and mandatory
 * activities per period. Create builds one from given values, the rule processing stages fill
 * missing collections and clamp the start step, and TryRunDirectStartMacros runs the setup macros
 * through the activity service.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public class DayConfig : AbstractRule, IDayConfig
	{
		public string Comment {get;private set;}
		public List<string> DirectStartSetupMacros { get; private set;}
		
		
		public List<string> StartupEvents {get;private set;}
		
		public int Day {get;private set;}
		
		public TimeOfDayPeriod StartMajor {get;private set;}
		public int StartMinor {get;private set;}
		public bool OvertimeEnabled {get;private set;}
		
		public Dictionary<TimeOfDayPeriod,List<KeyValuePair<string,int>>> MandatoryActivites {get;private set;}
		
		public static DayConfig Create(int dayNum, string uniqueName, TimeOfDayPeriod majorPeriod, int minorPeriod, bool overtimeEnabled, List<string> startupEvents,
			List<string> directStartMacros, Dictionary<TimeOfDayPeriod,List<KeyValuePair<string,int>>> activities)
		{
			return new DayConfig
			{
				Name = uniqueName,
				Day = dayNum,
				StartMajor = majorPeriod,
				StartMinor = minorPeriod,
				OvertimeEnabled = overtimeEnabled,
				StartupEvents = startupEvents,
				DirectStartSetupMacros = directStartMacros,
				MandatoryActivites = activities
			};
		}

		protected override void OnInitialise()
		{
			base.OnInitialise();

			// Keeps the start minor step at 1 or above, so 0 or -2 become 1.
			if (StartMinor <= 0)
			{
				StartMinor = 1;
			}
		}

		protected override void OnPreProcess()
		{
			base.OnPreProcess();

			// Null collections become empty ones here so later stages and TryRunDirectStartMacros
			// can iterate them.
			if (DirectStartSetupMacros == null)
			{
				DirectStartSetupMacros = new List<string>();
			}

			if (StartupEvents == null)
			{
				StartupEvents = new List<string>();
			}

			if (MandatoryActivites == null)
			{
				MandatoryActivites = new Dictionary<TimeOfDayPeriod, List<KeyValuePair<string, int>>>();
			}
		}

		protected override void OnProcess()
		{
			base.OnProcess();

			// A collection still null at this stage is reported as an error, then replaced with an
			// empty list.
			if (DirectStartSetupMacros == null)
			{
				Log.Error(nameof(DayConfig),Name + " day config does not have any direct start macros, collection was null");
				DirectStartSetupMacros = new List<string>();
			}

			if (StartupEvents == null)
			{
				Log.Error(nameof(DayConfig),Name + " day config does not have any direct start events, collection was null");
				StartupEvents = new List<string>();
			}

		}
		
		protected override void OnPostProcess()
		{
			base.OnPostProcess();
		}

		public bool TryRunDirectStartMacros()
		{
			var error = false;
			var c = DirectStartSetupMacros.Count;
			// Runs every macro even after one fails; the result is true when FoundAndRunMacro
			// returned false for at least one macro, and false when all of them ran.
			for (int i=0;i<c;i++)
			{
				var macro = DirectStartSetupMacros[i];
				if (!Singleton<ActivityService>.Instance.FoundAndRunMacro(macro))
				{
					Log.Error("Failed to run direct start macro for day config " + Name + ". Macro was : " + macro);
					error = true;
				}
			}

			return error;
		}
	}
}
