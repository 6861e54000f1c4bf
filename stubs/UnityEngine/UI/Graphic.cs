// Stand-ins for UnityEngine.UI.Graphic, MaskableGraphic, Image, RawImage and Text: they hold their values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ICanvasElement { }
    public interface IMaskable { }
    public interface ILayoutElement { }
    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    [DisallowMultipleComponent]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        public virtual Color color { get; set; } = Color.white;
        public virtual bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; }
        public virtual Material materialForRendering => material;
        public virtual Texture mainTexture => null;
        public Material defaultMaterial => null;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// Always -1 here; Unity returns the canvas renderer's absolute depth, which is -1 only
        /// when the graphic is not drawn.
        /// </summary>
        public int depth => -1;

        public virtual void SetAllDirty() { }
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void SetNativeSize() { }
        /// <summary>Fades at once (there are no frames to draw a fade in).</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            var c = canvasRenderer.GetColor();
            canvasRenderer.SetColor(useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, c.a));
        }
        /// <summary>
        /// useRGB is ignored, so the RGB channels always change; Unity leaves the current RGB in
        /// place when useRGB is false.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB) =>
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha);
    }

    public abstract class MaskableGraphic : Graphic, IMaskable
    {
        public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic, ICanvasRaycastFilter, ILayoutElement
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        float _fillAmount = 1f;
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => _override ?? sprite; set => _override = value; }
        Sprite _override;
        public Type type { get; set; }
        public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
        public int fillOrigin { get; set; }
        public bool fillClockwise { get; set; } = true;
        public bool fillCenter { get; set; } = true;
        public bool preserveAspect { get; set; }
        public float alphaHitTestMinimumThreshold { get; set; }
        public override Texture mainTexture => overrideSprite ? overrideSprite.texture : null;
        public float preferredWidth => overrideSprite ? overrideSprite.rect.width : 0f;
        public float preferredHeight => overrideSprite ? overrideSprite.rect.height : 0f;
        /// <summary>
        /// The sprite's pixel size is used as is, unlike Unity, which divides it by the sprite's
        /// pixels per unit relative to the canvas reference pixels per unit.
        /// </summary>
        public override void SetNativeSize() { if (overrideSprite) rectTransform.sizeDelta = overrideSprite.rect.size; }
        /// <summary>
        /// Every point counts as a hit here; Unity tests the sprite's pixel alpha against
        /// alphaHitTestMinimumThreshold when that threshold is above zero.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) => true;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new(0f, 0f, 1f, 1f);
        public override Texture mainTexture => texture;
    }

    /// <summary>Holds its text; the preferred size is an estimate from the font size (no glyphs are laid out).</summary>
    public class Text : MaskableGraphic, ILayoutElement
    {
        string _text = "";
        public virtual string text { get => _text; set => _text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool supportRichText { get; set; } = true;
        public bool resizeTextForBestFit { get; set; }
        public int resizeTextMinSize { get; set; } = 10;
        public int resizeTextMaxSize { get; set; } = 40;
        public float lineSpacing { get; set; } = 1f;
        public HorizontalWrapMode horizontalOverflow { get; set; }
        public VerticalWrapMode verticalOverflow { get; set; }
        public virtual float preferredWidth => _text.Length * fontSize * 0.5f;
        public virtual float preferredHeight => (_text.Split('\n').Length) * fontSize * lineSpacing * 1.15f;
    }
}
