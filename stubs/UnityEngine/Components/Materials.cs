// Stand-in for UnityEngine's Material, Shader, Texture, Texture2D, RenderTexture, Sprite, Font and FontStyle: assets that keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> _propertyIds = new Dictionary<string, int>();
        private static readonly List<string> _propertyNames = new List<string>();

        // Every shader can run on the stand-in's "device".
        public bool isSupported
        {
            get { return true; }
        }

        // One shader object per name, made on first use.
        public static Shader Find(string name)
        {
            lock (_shaders)
            {
                Shader shader;
                if (!_shaders.TryGetValue(name ?? string.Empty, out shader))
                {
                    shader = new Shader();
                    shader.name = name ?? string.Empty;
                    _shaders[shader.name] = shader;
                }
                return shader;
            }
        }

        internal static string PropertyName(int id)
        {
            lock (_propertyIds)
            {
                return id >= 0 && id < _propertyNames.Count ? _propertyNames[id] : id.ToString();
            }
        }
    }

    public class Material : Object
    {
        // The material's values, kept together so that an Instantiate copy can take its own.
        private sealed class Values
        {
            public Dictionary<string, Color> Colors = new Dictionary<string, Color>();
            public Dictionary<string, float> Floats = new Dictionary<string, float>();
            public Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();
            public HashSet<string> Keywords = new HashSet<string>();

            public Values Copy()
            {
                Values v = new Values();
                v.Colors = new Dictionary<string, Color>(Colors);
                v.Floats = new Dictionary<string, float>(Floats);
                v.Textures = new Dictionary<string, Texture>(Textures);
                v.Keywords = new HashSet<string>(Keywords);
                return v;
            }
        }

        private Values _values;
        // Instance id of the material that owns _values; a copy made by Instantiate sees another id.
        private int _valuesOwner;

        private Values V
        {
            get
            {
                if (_values == null || _valuesOwner != GetInstanceID())
                {
                    _values = _values != null ? _values.Copy() : new Values();
                    _valuesOwner = GetInstanceID();
                }
                return _values;
            }
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        // A blank material (an asset placeholder) uses the engine's default shader.
        private Material() : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : string.Empty;
        }

        // A copy with the source's shader, values and keywords.
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            renderQueue = source.renderQueue;
            _values = source.V.Copy();
            _valuesOwner = GetInstanceID();
        }

        public void SetColor(string name, Color value)
        {
            V.Colors[name] = value;
        }

        // An unset colour reads as black (all zero), as on a shader without that property.
        public Color GetColor(string name)
        {
            Color value;
            return V.Colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value)
        {
            V.Floats[name] = value;
        }

        public void SetFloat(int nameID, float value)
        {
            SetFloat(Shader.PropertyName(nameID), value);
        }

        public float GetFloat(string name)
        {
            float value;
            return V.Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public float GetFloat(int nameID)
        {
            return GetFloat(Shader.PropertyName(nameID));
        }

        public void SetInt(string name, int value)
        {
            SetFloat(name, value);
        }

        public int GetInt(string name)
        {
            return (int)GetFloat(name);
        }

        public void EnableKeyword(string keyword)
        {
            V.Keywords.Add(keyword);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        private RenderTexture()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class Font : Object
    {
    }
}
