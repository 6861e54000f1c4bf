using PRIBEVAN;
using Newtonsoft.Json;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	public struct TraitInfluencer 
	{
		/// <summary>
		/// This is a Resources path prefix. Curve "Calm" loads from "Curves/Calm".
		/// </summary>
		public const string CurveFolder = "Curves/";
		
		public TraitInfluencer(CharacterMode affectedState, int amount, float duration, string curveName)
		{
			State = affectedState;
			Amount = amount;
			Duration = duration;
			CurveName = curveName;
			_curve = LoadCurveByName(curveName);
		}
		
		[JsonProperty]
		public CharacterMode State { get; private set; }
		
		public bool HasCurve()
		{
			// Null or empty CurveName means no curve.
			return !string.IsNullOrEmpty(CurveName);
		}

		[JsonIgnore]
		ScriptableCurve _curve;

		/// <summary>
		/// Will attempt to load a curve, if one exists.
		/// </summary>
		[JsonIgnore]
		public ScriptableCurve Curve
		{
			get
			{
				// Loaded lazily. A failed load leaves null, so each later access tries again and
				// logs again.
				if (_curve != null)
				{
					return _curve;
				}

				_curve = LoadCurveByName(CurveName);

				return _curve;
			}

			private set { _curve = value; }
		}
		
		public static ScriptableCurve LoadCurveByName(string curveName)
		{
			if (string.IsNullOrEmpty(curveName))
			{
				return null;
			}

			var path = CurveFolder + curveName;	
			
			// A missing asset gives null, which is logged and returned.
			var curve = Resources.Load<ScriptableCurve>(path);
			
			Log.ErrorIf(nameof(Trait),curve==null, "Could not load curve from: " + path);
			
			return curve;
		}

		[JsonProperty]
		public float Duration { get; private set; }
		
		[JsonProperty]
		public int Amount { get; private set; }
		
		[JsonProperty("Curve")]
		public string CurveName { get; private set; }

		/// <summary>
		/// Returns true if the influencer is 'zeroed out',
		/// a zeroed out influencer can be considered irrelevant. 
		/// </summary>
		[JsonIgnore]
		public bool IsZero => Amount == 0 || Duration == 0;

		/// <summary>
		/// Called all traits have been loaded.
		/// An influencer may have a referenced curve, which
		/// needs to be loaded during this process step.
		/// </summary>
		internal void PostProcess()
		{
			// Only named curves are loaded. A missing asset is logged and leaves Curve null.
			if (!string.IsNullOrEmpty(CurveName))
			{
				var path = CurveFolder + CurveName;	
				Curve = Resources.Load<ScriptableCurve>(path);
				Log.ErrorIf(nameof(Trait),_curve==null, "Could not load curve from: " + path);
			}
		}
	}
}
