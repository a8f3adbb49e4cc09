// Stand-in for Unity's UnityEngine.Material and Shader (engine not rebuilt): a material keeps the texture set on it; shaders are placeholders.
namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public Shader()
        {
        }
    }

    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }
    }
}
