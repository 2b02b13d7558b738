// Engine stand-in (UnityEngine): assets, renderers, animation, particles, lights and sound sources that keep what is set on them (no renderer, no sound device), written from the game's calls; not the engine maker's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear }
    public enum TextureWrapMode { Clamp = 1 }

    public class Shader : Object
    {
        /// <summary>
        /// A name with no matching shader still gives a new shader in this stub, unlike Unity's
        /// Shader.Find, which returns null for it.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    /// <summary>Keeps its shader properties by name.</summary>
    public class Material : Object
    {
        Dictionary<string, object> props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
        public Material(Material source) { name = source.name; CopyPropertiesFromMaterial(source); }
        internal override Object CloneAsset() => new Material(this);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        T Get<T>(string n) => props.TryGetValue(n, out var v) && v is T t ? t : default;
        public void SetFloat(string n, float value) => props[n] = value;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? Convert.ToSingle(v) : 0f;
        public void SetInt(string n, int value) => props[n] = (float)value;
        public int GetInt(string n) => (int)GetFloat(n);
        public void SetColor(string n, Color value) => props[n] = value;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : new Color(0, 0, 0, 0);
        public void SetTexture(string n, Texture value) => props[n] = value;
        public Texture GetTexture(string n) => Get<Texture>(n);
        public void CopyPropertiesFromMaterial(Material mat)
        {
            shader = mat.shader;
            props = new Dictionary<string, object>(mat.props);
        }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// Coordinates outside the texture are always clamped in this stub, whatever wrapMode says;
        /// Unity clamps or repeats them according to the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) => pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
        /// <summary>
        /// Empty in this stub; Unity's Apply uploads the changed pixels to the GPU, which matters
        /// only for drawing.
        /// </summary>
        public void Apply() { }
    }

    /// <summary>Vertices, triangles and texture coordinates; bounds follow the vertices.</summary>
    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0], norms = new Vector3[0];
        Vector2[] uvs = new Vector2[0];
        int[] tris = new int[0];
        public Mesh() { }
        internal override Object CloneAsset()
        {
            var m = (Mesh)base.CloneAsset();
            m.verts = (Vector3[])verts.Clone(); m.norms = (Vector3[])norms.Clone(); m.uvs = (Vector2[])uvs.Clone(); m.tris = (int[])tris.Clone();
            return m;
        }
        public Vector3[] vertices { get => (Vector3[])verts.Clone(); set { verts = (Vector3[])value.Clone(); RecalculateBounds(); } }
        public Vector2[] uv { get => (Vector2[])uvs.Clone(); set => uvs = (Vector2[])value.Clone(); }
        /// <summary>
        /// Setting triangles leaves bounds as they were in this stub; in Unity, assigning triangles
        /// recalculates the bounds.
        /// </summary>
        public int[] triangles { get => (int[])tris.Clone(); set => tris = (int[])value.Clone(); }
        public int vertexCount => verts.Length;
        public Bounds bounds { get; set; }
        public void RecalculateBounds()
        {
            if (verts.Length == 0) { bounds = default; return; }
            var b = new Bounds(verts[0], Vector3.zero);
            foreach (var v in verts) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals()
        {
            var n = new Vector3[verts.Length];
            for (int i = 0; i + 2 < tris.Length; i += 3)
            {
                var f = Vector3.Cross(verts[tris[i + 1]] - verts[tris[i]], verts[tris[i + 2]] - verts[tris[i]]);
                n[tris[i]] += f; n[tris[i + 1]] += f; n[tris[i + 2]] += f;
            }
            norms = n.Select(v => v.normalized).ToArray();
        }
    }

    public class MeshFilter : Component
    {
        [NonSerialized] bool owned;
        Mesh shared;
        public Mesh sharedMesh { get => shared; set { shared = value; owned = false; } }
        /// <summary>The object's own copy of the shared mesh, made on first use.</summary>
        public Mesh mesh
        {
            get
            {
                if (!owned && shared != null) { var n = shared.name; shared = (Mesh)shared.CloneAsset(); shared.name = n + " Instance"; }
                owned = true;
                return shared;
            }
            set { shared = value; owned = true; }
        }
    }

    /// <summary>Keeps its materials; reading material gives the object's own copy, made on first use.</summary>
    public class Renderer : Component
    {
        Material[] shared = { new Material(Shader.Find("Standard")) };
        [NonSerialized] bool[] owned;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { if (shared.Length == 0) shared = new Material[1]; shared[0] = value; owned = null; } }
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); owned = null; } }
        Material Own(int i)
        {
            if (owned == null || owned.Length != shared.Length) owned = new bool[shared.Length];
            if (!owned[i] && shared[i] != null) { var n = shared[i].name; shared[i] = new Material(shared[i]) { name = n + " (Instance)" }; }
            owned[i] = true;
            return shared[i];
        }
        public Material material
        {
            get => shared.Length > 0 ? Own(0) : null;
            set { sharedMaterial = value; owned = new bool[shared.Length]; owned[0] = true; }
        }
        public Material[] materials
        {
            get { for (int i = 0; i < shared.Length; i++) Own(i); return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); owned = Enumerable.Repeat(true, shared.Length).ToArray(); }
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer
    {
        float[] blend = new float[0];
        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public void SetBlendShapeWeight(int index, float value)
        {
            if (index >= blend.Length) Array.Resize(ref blend, index + 1);
            blend[index] = value;
        }
        public float GetBlendShapeWeight(int index) => index < blend.Length ? blend[index] : 0f;
    }
    public class TrailRenderer : Renderer
    {
    }

    public class TextMesh : Component
    {
    }
    public class Terrain : Behaviour { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class AudioClip : Object
    {
    }
    /// <summary>Keeps what it was told to play; there is no sound device.</summary>
    public class AudioSource : Behaviour
    {
        [NonSerialized] public readonly List<AudioClip> played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// In this stub, isPlaying stays true until Stop is called; in Unity it becomes false once
        /// the clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void PlayOneShot(AudioClip c) { played.Add(c); }
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state != null && (state == name || state.EndsWith("." + name));
    }

    /// <summary>Keeps its parameters and speed; the state it moves to next is set by the host (the driver).</summary>
    public class Animator : Behaviour
    {
        internal static readonly Dictionary<Animator, string> nextStates = new Dictionary<Animator, string>();
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        /// <summary>
        /// A parameter that was never set gives the type's default value here with no message;
        /// Unity logs a warning for a parameter that does not exist.
        /// </summary>
        T Get<T>(string n) => parameters.TryGetValue(n, out var v) && v is T t ? t : default;
        public float GetFloat(string name) => Get<float>(name);
        public void SetFloat(string name, float value) => parameters[name] = value;
        public bool GetBool(string name) => Get<bool>(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public int GetInteger(string name) => Get<int>(name);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = nextStates.TryGetValue(this, out var s) ? s : null };

        /// <summary>
        /// The animation update after Update: an animator that applies root motion moves its object
        /// through its character controller. The clips carry no motion here, so it only stands the
        /// controller on the ground under it, in a frame where the game did not move it itself.
        /// </summary>
        internal static void ApplyRootMotion()
        {
            foreach (var g in Scene.objects.ToArray())
            {
                var a = g.GetComponent<Animator>();
                var cc = g.GetComponent<CharacterController>();
                if (a != null && cc != null && a.applyRootMotion && a.enabled && cc.enabled && g.activeInHierarchy && cc.movedFrame != Time.frameCount) cc.Move(Vector3.zero);
            }
        }
    }

    /// <summary>The legacy animation player: remembers which clip plays until it is stopped.</summary>
    public class Animation : Behaviour
    {
        [NonSerialized] string playing;
        public bool isPlaying => playing != null;
        /// <summary>
        /// Always returns true and records the name, even when no such clip exists; Unity's Play
        /// returns false for an unknown clip. Nothing ends the clip here, so isPlaying stays true
        /// after a Play or CrossFade.
        /// </summary>
        public bool Play(string animation) { playing = animation; return true; }
        public void CrossFade(string animation, float fadeLength = 0.3f) => playing = animation;
        public bool IsPlaying(string name) => playing == name;
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }
        public struct MainModule
        {
            internal ParticleSystem ps;
            public float duration { get => ps.duration; set => ps.duration = value; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
        }
        float duration = 5f;
        MinMaxCurve startSize = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] int emitted;
        public MainModule main => new MainModule { ps = this };
        public bool isPlaying => playing;
        public bool isEmitting => playing;
        public bool isStopped => !playing;
        /// <summary>Particles emitted by Emit since the object was made.</summary>
        public int particleCount => emitted;
        /// <summary>
        /// Only sets the flag and emits no particles, and the system never stops on its own after
        /// duration; Unity's system emits according to its modules and stops after duration unless
        /// it loops.
        /// </summary>
        public void Play() => playing = true;
        public void Stop() => playing = false;
        /// <summary>
        /// particleCount only grows with Emit and never falls; Unity's count is the number of live
        /// particles, which die after their lifetime and include those from normal emission.
        /// </summary>
        public void Emit(int count) => emitted += count;
    }

    /// <summary>
    /// Assets under a Resources folder. A prefab ships as Resources/&lt;path&gt;.prefab, a text file that
    /// lists the components of the object one type name a line. A path with no file gives a blank
    /// placeholder object named after it (missing art).
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var o) && o) return o;
            var file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".prefab");
            var root = new GameObject(System.IO.Path.GetFileName(path), true);
            if (File.Exists(file))
            {
                foreach (var raw in File.ReadAllLines(file))
                {
                    var line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(line)).FirstOrDefault(t => t != null)
                               ?? throw new InvalidDataException("Unknown component " + line + " in " + file);
                    if (root.GetComponent(type) == null) root.AddComponent(type);
                }
            }
            return loaded[path] = root;
        }
        /// <summary>
        /// Gives only scene objects, their components and live scriptable objects; Unity's version
        /// also returns assets such as materials, meshes and textures.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            var found = new List<T>();
            found.AddRange(ScriptableObject.all.OfType<T>().Where(s => s));
            foreach (var g in Scene.objects.ToArray())
            {
                if (g is T tg) found.Add(tg);
                found.AddRange(g.components.OfType<T>().Where(c => c));
            }
            return found.ToArray();
        }
    }
}
