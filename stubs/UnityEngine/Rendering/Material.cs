// Stand-in for the engine's Material, MaterialPropertyBlock and Shader: property values and keywords are kept and read back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> _byName = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();
        static readonly Dictionary<int, object> _globals = new Dictionary<int, object>();
        static readonly HashSet<string> _globalKeywords = new HashSet<string>();

        public int maximumLOD { get; set; } = -1;

        /// <summary>A named shader; the same name gives the same shader. Nothing is compiled.</summary>
        public static Shader Find(string name)
        {
            // Any name, even one that no shader has, gives a shader here, unlike Unity, which
            // answers null for a shader it cannot find.
            if (!_byName.TryGetValue(name ?? "", out var shader))
            {
                shader = new Shader { name = name ?? "" };
                _byName[shader.name] = shader;
            }
            return shader;
        }

        /// <summary>A stable id a property name: the same name always gives the same id.</summary>
        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out var id))
            {
                id = _ids.Count + 1;
                _ids[name] = id;
            }
            return id;
        }

        public static void SetGlobalTexture(string name, Texture value) => _globals[PropertyToID(name)] = value;

        public static void EnableKeyword(string keyword) => _globalKeywords.Add(keyword);
        public static void DisableKeyword(string keyword) => _globalKeywords.Remove(keyword);
    }

    /// <summary>Nothing is drawn: the values set are kept and answered by the Get methods.</summary>
    public class Material : Object
    {
        Dictionary<int, object> _values = new Dictionary<int, object>();
        HashSet<string> _keywords = new HashSet<string>();
        int? _renderQueue;

        public Shader shader { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            name = source.name;
        }

        public int renderQueue
        {
            // With no queue set this answers 2000 whatever the shader, unlike Unity, which answers
            // the shader's own queue; as in Unity, a negative value goes back to that default.
            get => _renderQueue ?? 2000;
            set => _renderQueue = value < 0 ? (int?)null : value;
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset("_MainTex");
            set => SetTextureOffset("_MainTex", value);
        }

        public Vector2 mainTextureScale
        {
            get => _values.TryGetValue(-Shader.PropertyToID("_MainTex") * 2 - 1, out var v) && v is Vector2 s ? s : Vector2.one;
            set => SetTextureScale("_MainTex", value);
        }

        internal override void OnCopied()
        {
            _values = new Dictionary<int, object>(_values);
            _keywords = new HashSet<string>(_keywords);
        }

        public void CopyPropertiesFromMaterial(Material source)
        {
            _values = new Dictionary<int, object>(source._values);
            _keywords = new HashSet<string>(source._keywords);
            _renderQueue = source._renderQueue;
        }

        /// <summary>True for a property that has been set.</summary>
        public bool HasProperty(string name)
        {
            var id = Shader.PropertyToID(name);
            return _values.ContainsKey(id) || _values.ContainsKey(-id * 2) || _values.ContainsKey(-id * 2 - 1);
        }

        public void EnableKeyword(string keyword) => _keywords.Add(keyword);
        public void DisableKeyword(string keyword) => _keywords.Remove(keyword);

        /// <summary>Nothing is drawn here, so no pass is made ready.</summary>
        public bool SetPass(int pass) => false;

        public void SetFloat(string name, float value) => _values[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => _values[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => _values.TryGetValue(nameID, out var v) && v is float f ? f : v is int i ? i : 0f;

        public void SetInt(string name, int value) => _values[Shader.PropertyToID(name)] = value;

        public void SetColor(string name, Color value) => _values[Shader.PropertyToID(name)] = value;
        public void SetColor(int nameID, Color value) => _values[nameID] = value;
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
        /// <summary>A colour never set answers white, the usual default of a shader's colour.</summary>
        public Color GetColor(int nameID) => _values.TryGetValue(nameID, out var v) && v is Color c ? c : Color.white;

        public void SetVector(string name, Vector4 value) => _values[Shader.PropertyToID(name)] = value;

        public void SetTexture(string name, Texture value) => _values[Shader.PropertyToID(name)] = value;
        public void SetTexture(int nameID, Texture value) => _values[nameID] = value;
        public Texture GetTexture(string name) => _values.TryGetValue(Shader.PropertyToID(name), out var v) ? v as Texture : null;

        // A texture's offset and scale are kept under negative keys derived from its property id.
        public void SetTextureOffset(string name, Vector2 value) => SetTextureOffset(Shader.PropertyToID(name), value);
        public void SetTextureOffset(int nameID, Vector2 value) => _values[-nameID * 2] = value;
        public Vector2 GetTextureOffset(string name) => _values.TryGetValue(-Shader.PropertyToID(name) * 2, out var v) && v is Vector2 o ? o : Vector2.zero;

        public void SetTextureScale(string name, Vector2 value) => SetTextureScale(Shader.PropertyToID(name), value);
        public void SetTextureScale(int nameID, Vector2 value) => _values[-nameID * 2 - 1] = value;
    }

    /// <summary>Per-renderer overrides; a renderer keeps a copy of the block it is given.</summary>
    public sealed class MaterialPropertyBlock
    {
        internal Dictionary<int, object> Values = new Dictionary<int, object>();

        internal void CopyFrom(MaterialPropertyBlock other)
        {
            Values = other == null ? new Dictionary<int, object>() : new Dictionary<int, object>(other.Values);
        }

        public void SetFloat(string name, float value) => Values[Shader.PropertyToID(name)] = value;
        public void SetFloat(int nameID, float value) => Values[nameID] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int nameID) => Values.TryGetValue(nameID, out var v) && v is float f ? f : 0f;

        public void SetColor(string name, Color value) => Values[Shader.PropertyToID(name)] = value;
        public Color GetColor(string name) => Values.TryGetValue(Shader.PropertyToID(name), out var v) && v is Color c ? c : Color.clear;

        public void SetTexture(string name, Texture value) => Values[Shader.PropertyToID(name)] = value;
        public void SetTexture(int nameID, Texture value) => Values[nameID] = value;
    }
}
