/*
 * Named asset wrapping an AnimationCurve that is evaluated on a progress value from 0 to 1.
 */
using System;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Serialization;

namespace Lantaro.MyChild.Model
{
	public class ScriptableCurve : ScriptableObject, INamed
	{
		[SerializeField] string _name;
		
		[JsonIgnore]
		public string Name
		{
			get { return _name; }
			set
			{
				if (Application.isPlaying)
				{
					throw new InvalidOperationException("Can't rename this object at runtime");
				}

				_name = value;
			}
		}
		
		[SerializeField] AnimationCurve _curve;

		[JsonIgnore]
		internal AnimationCurve Curve => _curve;

		public float Evaluate(float progress)
		{
			// Progress outside 0 to 1 logs an error and yields 0 instead of evaluating the curve.
			if (progress < 0 || progress > 1)
			{
				Log.Error("Curve","Curve '" + Name + "' failed to evaluate, since Progress was invalid: " + progress);
				return 0f;
			}

			return Curve.Evaluate(progress);
		}
	}
}
