// Stand-in for Unity's UnityEngine.Font (engine not rebuilt): a named placeholder with no glyphs.
namespace UnityEngine
{
    public sealed class Font : Object
    {
        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }
    }
}
