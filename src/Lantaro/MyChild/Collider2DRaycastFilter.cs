using static PRIBEVAN.Dialogue;
using PRIBEVAN.Localization;
using RTLTMPro;
using Lantaro.MyChild;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Lantaro.MyChild
{
    /// <summary>
    /// Attach this script to limit UI raycasts to the shape of a 2D collider.
    /// Requires : A Game Object with 2D Collider,
    ///            RectTransform (automatically attempts to add one when missing).
    /// See RectTransformUtility.ScreenPointToWorldPointInRectangle
    /// for more documentation on how the screen point is mapped.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(Collider2D))]
    public class Collider2DRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
    {
        Collider2D myCollider;
        RectTransform rectTransform;
        private void Awake()
        {
            myCollider = GetComponent<Collider2D>();
            rectTransform = GetComponent<RectTransform>();
        }

        #region ICanvasRaycastFilter implementation
        /// <summary>
        /// A hit counts only if the screen point lands on the rect's plane and inside the 2D
        /// collider. Misses pass through to UI behind.
        /// </summary>
        public bool IsRaycastLocationValid(Vector2 screenPos, Camera eventCamera)
        {
            Vector3 worldPoint = Vector3.zero;
            var isValid
                = RectTransformUtility.ScreenPointToWorldPointInRectangle(
                        rectTransform,
                        screenPos,
                        eventCamera,
                        out worldPoint
                );

            if (isValid)
            {
                // Only x and y are tested; the world z is dropped.
                isValid = myCollider.OverlapPoint(new Vector2(worldPoint.x, worldPoint.y));
            }
            return isValid;
        }
        #endregion
    }
}
