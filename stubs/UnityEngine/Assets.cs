// Stand-ins for the UnityEngine asset types (textures, sprites, materials, shaders, audio clips): they hold their values (a Texture2D its pixels), nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        Color[] _pixels;
        Color[] Pixels => _pixels ??= new Color[width * height];
        /// <summary>Copies the <paramref name="source"/> pixels of RenderTexture.active to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            var from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    Pixels[(destY + y) * width + destX + x] = from.Pixels[((int)source.y + y) * from.width + (int)source.x + x];
        }
        /// <summary>
        /// Apply is empty here, because GetPixels already sees every change without it.
        /// </summary>
        public Color[] GetPixels() => (Color[])Pixels.Clone();
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D();
        public Rect rect => new(0f, 0f, texture.width, texture.height);
        /// <summary>
        /// The rect and pivot are ignored here, so the sprite always covers the whole texture;
        /// Unity's sprite uses the given rect.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new() { texture = texture, name = texture ? texture.name : "" };
    }

    public sealed class Shader : Object
    {
        /// <summary>A shader named <paramref name="name"/> (nothing renders here).</summary>
        public static Shader Find(string name) => new() { name = name };
    }

    /// <summary>Keeps its properties by name.</summary>
    public class Material : Object
    {
        readonly Dictionary<string, object> _props = new();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; _props = new Dictionary<string, object>(source._props); name = source.name; }
        Material() { }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = -1;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        public Vector2 mainTextureScale { get => Get("_MainTex_ST", Vector2.one); set => _props["_MainTex_ST"] = value; }

        T Get<T>(string name, T fallback) => _props.TryGetValue(name, out var v) && v is T t ? t : fallback;
        /// <summary>
        /// True only for properties set on this material; Unity answers from the shader's property
        /// list.
        /// </summary>
        public bool HasProperty(string name) => _props.ContainsKey(name);
        public void SetColor(string name, Color value) => _props[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => _props[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => _props[name] = (float)value;
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetVector(string name, Vector4 value) => _props[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => _props[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureOffset(string name, Vector2 value) => _props[name + "_Offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_Offset", Vector2.zero);
        public void EnableKeyword(string keyword) => _props["kw:" + keyword] = true;
        public void DisableKeyword(string keyword) => _props.Remove("kw:" + keyword);
        public bool IsKeywordEnabled(string keyword) => _props.ContainsKey("kw:" + keyword);
        public bool SetPass(int pass) => true;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }
        public int frequency { get; internal set; } = 44100;
        public int channels { get; internal set; } = 2;
    }
}
