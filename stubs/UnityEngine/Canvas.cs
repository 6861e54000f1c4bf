// Stand-ins for UnityEngine.Canvas, CanvasGroup, CanvasRenderer and RectTransformUtility (screen-space maths; nothing is drawn).
using System.Linq;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    /// <summary>A root canvas covers the screen: its rect is the screen size, its corner at the screen's origin.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool overrideSorting { get; set; }
        public bool pixelPerfect { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
        public Canvas rootCanvas { get { var c = this; for (var p = transform.parent; p != null; p = p.parent) if (p.GetComponent<Canvas>() is Canvas pc) c = pc; return c; } }

        /// <summary>
        /// Sets the root canvas rect only when it is enabled, and lays out a Screen Space - Camera
        /// canvas as an overlay one. Unity keeps the rect matched to the screen and places a camera
        /// canvas planeDistance in front of its camera.
        /// </summary>
        internal override void SendEnable()
        {
            if (!isRootCanvas || renderMode == RenderMode.WorldSpace) return;
            var rt = (RectTransform)transform;
            rt.anchorMin = rt.anchorMax = Vector2.zero;
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(Screen.width, Screen.height) / scaleFactor;
            rt.localScale = Vector3.one * scaleFactor;
            rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f);
        }

        /// <summary>
        /// Does nothing here, whereas Unity brings every canvas and its layout up to date.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    /// <summary>Alpha and interactivity for a subtree; Selectables ask it whether they are interactable.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        float _alpha = 1f;
        public Color color { get; set; } = Color.white;
        public bool cull { get; set; }
        public float GetAlpha() => _alpha;
        public void SetAlpha(float alpha) => _alpha = alpha;
        public Color GetColor() => color;
        public void SetColor(Color c) => color = c;
        /// <summary>This renderer's alpha times that of the enabled CanvasGroups above it.</summary>
        public float GetInheritedAlpha()
        {
            float a = _alpha;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled) { a *= g.alpha; if (g.ignoreParentGroups) break; }
            }
            return a;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen to world: as is for overlay canvases (no camera), through the camera otherwise.</summary>
        static Vector3 ToWorld(Vector2 screenPoint, Camera cam, float z) => cam == null ? new Vector3(screenPoint.x, screenPoint.y, z) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z));

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out var local) && rect.rect.Contains(local);

        /// <summary>
        /// Always gives true and casts no ray onto the rect's plane, whereas Unity returns false
        /// when the ray misses that plane.
        /// </summary>
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = ToWorld(screenPoint, cam, rect.position.z);
            return true;
        }
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out var world);
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : (Vector2)cam.WorldToScreenPoint(worldPoint);
    }
}
