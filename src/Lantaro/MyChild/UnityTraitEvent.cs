/*
 * A serializable UnityEvent subclass, letting the Inspector store Trait-argument listeners.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using PRIBEVAN;
using Lantaro.MyChild.Model;

namespace Lantaro.MyChild
{
	[Serializable]
	public class UnityTraitEvent : UnityEvent<Trait>
	{ }
}
