// Stand-in for Unity's UnityEngine.Font and FontStyle (engine not rebuilt): a placeholder with no glyphs.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public sealed class Font : Object
    {
        public Font()
        {
        }
    }
}
