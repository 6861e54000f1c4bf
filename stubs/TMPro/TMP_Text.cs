// Stands in for TextMesh Pro's TMP_Text: the text and its settings are held; lines are counted, nothing is drawn.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        const float LineHeight = 36f;

        public virtual string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public FontStyles fontStyle { get; set; }
        public bool enableKerning { get; set; } = true;
        public bool isRightToLeftText { get; set; }
        public int maxVisibleLines { get; set; } = 99999;
        public float fontSizeMin { get; set; } = 18f;
        public float fontSizeMax { get; set; } = 72f;

        /// <summary>Lines are the text's own line breaks: no width is laid out.</summary>
        public TMP_TextInfo textInfo => new TMP_TextInfo { lineCount = string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length };

        public float preferredHeight => textInfo.lineCount * LineHeight;
    }

    public class TMP_TextInfo
    {
        public int lineCount;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_FontAsset : UnityEngine.ScriptableObject { }

    public enum FontStyles { Normal = 0, Bold = 1 }
}
