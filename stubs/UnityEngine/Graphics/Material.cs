// Stand-in for Unity's UnityEngine.Material and Shader (engine not rebuilt): a material keeps every property set on it by name; shaders are named placeholders.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
        static readonly List<string> s_PropertyNames = new List<string>();

        public Shader()
        {
        }

        // The same placeholder for the same name.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_PropertyIds.TryGetValue(name, out id))
            {
                id = s_PropertyNames.Count;
                s_PropertyNames.Add(name);
                s_PropertyIds[name] = id;
            }
            return id;
        }

        internal static string IDToProperty(int id)
        {
            return s_PropertyNames[id];
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> property in source.m_Properties)
                m_Properties[property.Key] = property.Value;
        }

        public Shader shader { get; set; }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        T Get<T>(string name)
        {
            object value;
            return m_Properties.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        public bool HasProperty(string name)
        {
            return m_Properties.ContainsKey(name);
        }

        public void SetColor(string name, Color value) { m_Properties[name] = value; }
        public Color GetColor(string name) { return Get<Color>(name); }
        public void SetFloat(string name, float value) { m_Properties[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetTexture(string name, Texture value) { m_Properties[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name); }
        public void SetVector(string name, Vector4 value) { m_Properties[name] = value; }
        public Vector4 GetVector(string name) { return Get<Vector4>(name); }

        public void SetColor(int nameID, Color value) { SetColor(Shader.IDToProperty(nameID), value); }
        public Color GetColor(int nameID) { return GetColor(Shader.IDToProperty(nameID)); }
        public void SetFloat(int nameID, float value) { SetFloat(Shader.IDToProperty(nameID), value); }
        public float GetFloat(int nameID) { return GetFloat(Shader.IDToProperty(nameID)); }
    }
}
