/*
 * Serializable Unity event carrying one Color, so the Inspector can list its listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class ColorChangedEvent : UnityEngine.Events.UnityEvent<Color>
{ }
