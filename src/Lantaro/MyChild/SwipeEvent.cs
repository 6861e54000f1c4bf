/*
 * Serializable UnityEvent carrying one float, so the inspector can store its listeners.
 */
using PRIBEVAN;
using PRIBEVAN.Yarn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    [System.Serializable]
    public class SwipeEvent : UnityEvent<float>
    {
    }
}
