// Stand-in for the Unity engine: Shader, Material, Mesh and the renderers: they keep the values set on them and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Every shader name is found; the same name gives the same shader. Global values and keywords are kept.
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, object> _globals = new Dictionary<string, object>();
        private static readonly HashSet<string> _keywords = new HashSet<string>();

        protected Shader()
        {
        }

        /// <summary>
        /// Unity returns null for a shader it does not have; this stub makes and caches one for any
        /// non-null name.
        /// </summary>
        public static Shader Find(string name)
        {
            Shader s;
            if (name == null)
            {
                return null;
            }
            if (!_shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                _shaders[name] = s;
            }
            return s;
        }

        public static void SetGlobalFloat(string name, float value) { _globals[name] = value; }
        public static void SetGlobalColor(string name, Color value) { _globals[name] = value; }
        public static void EnableKeyword(string keyword) { _keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
    }

    // Property values are kept by name; color is "_Color" and mainTexture is "_MainTex", as in Unity.
    public class Material : Object
    {
        private Dictionary<string, object> _values = new Dictionary<string, object>();
        private Material _valuesOwner;

        // Blank placeholder art.
        protected Material() : this(Shader.Find("Standard"))
        {
        }

        public Material(Shader shader)
        {
            _valuesOwner = this;
            this.shader = shader;
            mainTextureScale = Vector2.one;
        }

        public Material(Material source)
        {
            _valuesOwner = this;
            shader = source.shader;
            name = source.name;
            _values = new Dictionary<string, object>(source.Values);
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        // A copy made by Instantiate (a field-by-field clone) takes its own table on first use.
        private Dictionary<string, object> Values
        {
            get
            {
                if (!ReferenceEquals(_valuesOwner, this))
                {
                    _values = new Dictionary<string, object>(_values);
                    _valuesOwner = this;
                }
                return _values;
            }
        }

        public Shader shader { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; }

        /// <summary>
        /// Unity's color can also be read back from "_Color"; in this stub it can only be set.
        /// </summary>
        public Color color
        {
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        // The shader's own properties are unknown here: a property exists once set, "_Color" and "_MainTex" always.
        public bool HasProperty(string name)
        {
            return Values.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        }

        public void SetColor(string name, Color value) { Values[name] = value; }
        public void SetTexture(string name, Texture value) { Values[name] = value; }

        public Texture GetTexture(string name)
        {
            object v;
            return Values.TryGetValue(name, out v) ? v as Texture : null;
        }
    }

    /// <summary>
    /// Unity's BoneWeight also holds weight0 to weight3; this stub keeps only the four bone
    /// indices.
    /// </summary>
    public struct BoneWeight
    {
        public int boneIndex0;
        public int boneIndex1;
        public int boneIndex2;
        public int boneIndex3;
    }

    // Mesh data as plain arrays (copies in and out, as in Unity).
    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private Vector3[] _normals = new Vector3[0];
        private Vector4[] _tangents = new Vector4[0];
        private Vector2[] _uv = new Vector2[0];
        private int[] _triangles = new int[0];
        private Matrix4x4[] _bindposes = new Matrix4x4[0];
        private BoneWeight[] _boneWeights = new BoneWeight[0];

        public Mesh()
        {
        }

        public Vector3[] vertices { get { return Copy(_vertices); } set { _vertices = Copy(value); } }
        public Vector3[] normals { get { return Copy(_normals); } set { _normals = Copy(value); } }
        public Vector4[] tangents { get { return Copy(_tangents); } set { _tangents = Copy(value); } }
        public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
        /// <summary>
        /// Unity refuses triangles that index past the vertex count and logs an error; this stub
        /// stores any array as given.
        /// </summary>
        public int[] triangles { get { return Copy(_triangles); } set { _triangles = Copy(value); } }
        public Matrix4x4[] bindposes { get { return Copy(_bindposes); } set { _bindposes = Copy(value); } }
        public BoneWeight[] boneWeights { get { return Copy(_boneWeights); } set { _boneWeights = Copy(value); } }

        private static T[] Copy<T>(T[] a)
        {
            return a == null ? new T[0] : (T[])a.Clone();
        }
    }

    public class Renderer : Component
    {
        private Material _material;
        private bool _instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _material; }
            set
            {
                _material = value;
                _instanced = false;
            }
        }

        // As in Unity, reading material gives this renderer its own copy of the shared one.
        public Material material
        {
            get
            {
                if (_material != null && !_instanced)
                {
                    string original = _material.name;
                    _material = new Material(_material);
                    _material.name = original + " (Instance)";
                    _instanced = true;
                }
                return _material;
            }
            set
            {
                _material = value;
                _instanced = true;
            }
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private Transform[] _bones = new Transform[0];

        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }

        public Transform[] bones
        {
            get { return (Transform[])_bones.Clone(); }
            set { _bones = value == null ? new Transform[0] : (Transform[])value.Clone(); }
        }
    }

    /// <summary>
    /// Unity's TrailRenderer has its own trail settings such as time and widths; this stub adds
    /// nothing to Renderer.
    /// </summary>
    public class TrailRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }
}
