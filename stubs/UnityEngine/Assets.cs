// Stand-in for Unity assets and renderer-side components: Sprite, textures, audio, materials, Animator, Camera, Canvas, Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class Font : Object { }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>Keeps the encoded bytes it was given; nothing is decoded.</summary>
    public class Texture2D : Texture
    {
        internal byte[] data;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// Unity resizes the texture to the decoded image, but here width and height stay as
        /// constructed.
        /// </summary>
        public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public void Release() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture != null ? texture.name : "" };
    }

    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    /// <summary>Plays nothing; keeps its state.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        [NonSerialized] bool playing;
        public bool isPlaying => playing && isActiveAndEnabled;
        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// This is always true here, while Unity reports whether the shader can run on the current
        /// graphics hardware.
        /// </summary>
        public bool isSupported => true;
        /// <summary>
        /// This never gives null, unlike Unity, which returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
        public Material(Material source) { shader = source.shader; name = source.name; values = new Dictionary<string, object>(source.values); }
        public void SetFloat(string n, float v) => values[n] = v;
        public void SetInt(string n, int v) => values[n] = v;
        public void SetVector(string n, Vector4 v) => values[n] = v;
        public void SetVectorArray(string n, Vector4[] v) => values[n] = v.Clone();
        public void SetVectorArray(string n, List<Vector4> v) => values[n] = v.ToArray();
        public float GetFloat(string n) => values.TryGetValue(n, out var v) ? Convert.ToSingle(v) : 0f;
        public int GetInt(string n) => values.TryGetValue(n, out var v) ? Convert.ToInt32(v) : 0;
        public Vector4 GetVector(string n) => values.TryGetValue(n, out var v) ? (Vector4)v : Vector4.zero;
        public Vector4[] GetVectorArray(string n) => values.TryGetValue(n, out var v) ? (Vector4[])v : null;
    }

    public static class Graphics
    {
        /// <summary>The renderer is a stand-in: draws nothing.</summary>
        public static void Blit(Texture source, RenderTexture dest) { }
        /// <summary>
        /// This overload draws nothing either, and the material and pass are ignored.
        /// </summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1) { }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public AnimationClip() { }
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
        public void AddEvent(AnimationEvent evt) { events.Add(evt); events.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public class RuntimeAnimatorController : Object
    {
        /// <summary>Set by the host: the clips and their lengths; the first is the default state.</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        public AnimationClip[] animationClips => clips.ToArray();
    }

    /// <summary>Plays no pose; runs the played clip's clock and fires its animation events like SendMessage.</summary>
    public class Animator : MonoBehaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;
        [NonSerialized] AnimationClip clip;
        [NonSerialized] float clipTime;

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            clip = runtimeAnimatorController?.clips.Find(c => c.name == stateName);
            clipTime = clip != null ? normalizedTime * clip.length : 0;
        }
        void OnEnable()
        {
            if (clip == null && runtimeAnimatorController != null && runtimeAnimatorController.clips.Count > 0) clip = runtimeAnimatorController.clips[0];
        }
        void Update()
        {
            if (clip == null) return;
            AnimationClip playing = clip;
            float from = clipTime, to = clipTime + Time.deltaTime * speed;
            bool end = to >= playing.length;
            clipTime = to;
            if (end) clip = null;
            foreach (var e in playing.events.ToArray())
                if (e.time >= from && (e.time < to || end && e.time <= playing.length) && !destroyed) gameObject.SendMessage(e.functionName);
        }
    }

    public abstract class Renderer : Behaviour
    {
        public Material material;
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public void Clear() { }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float depth;
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var o in Engine.LiveObjects(false))
                    if (o is Camera c && c.enabled)
                    {
                        if (c.CompareTag("MainCamera")) return c;
                        if (first == null) first = c;
                    }
                // Unity gives null when no enabled camera is tagged MainCamera, but this stub
                // falls back to the first enabled camera it finds.
                return first;
            }
        }
        // Orthographic view centred on the camera: the screen's height spans 2 * orthographicSize.
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            // Camera rotation and the orthographic flag are ignored here, unlike Unity, which uses
            // the camera's full projection and orientation.
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) / w + 0.5f, (p.y - c.y) / h + 0.5f, p.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float h = orthographicSize * 2, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * w, c.y + (v.y - 0.5f) * h, c.z + v.z);
        }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
        public bool overrideSorting;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Assets come from factories the host registers; prefabs are built once and never awakened.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> builders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Stand-in only: how the host provides prefabs and assets.</summary>
        public static void Register(string path, Func<Object> build) { builders[path] = build; loaded.Remove(path); }
        internal static void Reset() { builders.Clear(); loaded.Clear(); }

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            Object asset = null;
            if (loaded.TryGetValue(path, out var a) && a != null) asset = a;
            else if (builders.TryGetValue(path, out var build))
            {
                Engine.assetDepth++;
                try { asset = build(); }
                finally { Engine.assetDepth--; }
                loaded[path] = asset;
            }
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            if (asset != null) return type.IsInstanceOfType(asset) ? asset : null;
            // Missing art or sound is a blank placeholder named after the path's last part.
            string name = path.Substring(path.LastIndexOf('/') + 1);
            // Unity's Resources.Load returns null for a path it cannot find. Here only types other
            // than Sprite, AudioClip, Texture2D and Texture give null.
            Object blank = null;
            if (type == typeof(Sprite)) blank = Sprite.Create(new Texture2D(100, 100) { name = name }, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
            else if (type == typeof(AudioClip)) blank = new AudioClip { length = 1f };
            else if (type == typeof(Texture2D) || type == typeof(Texture)) blank = new Texture2D(100, 100);
            if (blank == null) return null;
            blank.name = name;
            loaded[path] = blank;
            return blank;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var rq = new ResourceRequest();
            rq.poll = op => { rq.asset = Load(path, type); return true; };
            Engine.operations.Add(rq);
            return rq;
        }
    }
}
