// Stand-ins for UnityEngine.Font and the text layout enums.
namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
    public enum HorizontalWrapMode { Wrap, Overflow }
    public enum VerticalWrapMode { Truncate, Overflow }

    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) => this.name = name;
        /// <summary>
        /// This can be set here and starts at 16, while Unity's Font.fontSize is read-only.
        /// </summary>
        public int fontSize { get; set; } = 16;
    }
}
