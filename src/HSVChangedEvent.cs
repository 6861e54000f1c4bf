/*
 * Unity event that passes three float values to each listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HSVChangedEvent : UnityEngine.Events.UnityEvent<float, float, float>
{ }
