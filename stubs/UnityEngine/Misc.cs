// Stand-in for Unity's PlayerPrefs, Debug, Animator, AudioSource, ParticleSystem, Renderer, Material,
// textures, Camera, RenderSettings, AnimationCurve, Screen, Input, the inspector attributes and
// UnityEvent (UnityEngine), part of the Unity stand-in. Nothing is drawn or played: these keep values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T def) => values.TryGetValue(key, out var v) && v is T t ? t : def;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        /// <summary>
        /// Does nothing. Values live only in a static dictionary for the life of the process,
        /// whereas Unity writes PlayerPrefs to disk so they outlast the run.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        /// <summary>The host turns this off to silence the game's logging.</summary>
        public static bool logToConsole = true;
        static void Write(string prefix, object message, bool error)
        {
            if (!logToConsole) return;
            string text = prefix + (message == null ? "Null" : message.ToString());
            if (error) Console.Error.WriteLine(text); else Console.WriteLine(text);
        }
        public static void Log(object message) => Write("", message, false);
        /// <summary>
        /// The context object is ignored in every overload here. Unity uses it to point the editor
        /// at the object that logged.
        /// </summary>
        public static void Log(object message, Object context) => Write("", message, false);
        public static void LogWarning(object message) => Write("Warning: ", message, true);
        public static void LogWarning(object message, Object context) => Write("Warning: ", message, true);
        public static void LogError(object message) => Write("Error: ", message, true);
        public static void LogError(object message, Object context) => Write("Error: ", message, true);
        public static void LogException(Exception exception) => Write("Exception: ", exception, true);
        public static void LogException(Exception exception, Object context) => Write("Exception: ", exception, true);
        /// <summary>
        /// None of the DrawRay and DrawLine overloads draws anything here, while Unity shows the
        /// lines in the editor's views for the given duration.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
    }

    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        public float speed = 1f;
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        // Bools and triggers share one table: a set trigger reads as true until ResetTrigger.
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out var v) ? v : 0;
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => bools[name] = true;
        public void ResetTrigger(string name) => bools[name] = false;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1f;
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch = 1f;
        public AudioClip clip;
        public bool loop, mute;
        [field: NonSerialized] public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, even for a clip that does not loop. In Unity it turns
        /// false once such a clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        /// <summary>
        /// Neither PlayOneShot overload plays anything, whereas Unity plays the clip once over
        /// whatever is already playing.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class ParticleSystem : Component
    {
        [field: NonSerialized] public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop is called, whereas a Unity system that does not loop
        /// stops by itself after its duration.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        /// <summary>
        /// Emits nothing, where Unity spawns the given count of particles at once.
        /// </summary>
        public void Emit(int count) { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>Unscaled size of the bounds box; the host sets it.</summary>
        public Vector3 size = Vector3.one;
        [SerializeField] protected Material[] m_Materials = new Material[1];
        [NonSerialized] bool instanced;

        public Bounds bounds
        {
            get
            {
                // The box is centred on the transform's position and scaled by lossyScale, with
                // rotation ignored. Unity's bounds enclose the mesh as it lies in the world,
                // turned with its transform.
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
        public Material sharedMaterial
        {
            get => m_Materials != null && m_Materials.Length > 0 ? m_Materials[0] : null;
            set { if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; instanced = false; }
        }
        public Material[] sharedMaterials { get => (Material[])(m_Materials ?? new Material[0]).Clone(); set { m_Materials = (Material[])value.Clone(); instanced = false; } }
        // Unity gives a renderer its own copies of its materials the first time they are read.
        void MakeOwn()
        {
            if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
            if (instanced && m_Materials[0] != null) return;
            for (int i = 0; i < m_Materials.Length; i++)
            {
                Material src = m_Materials[i];
                if (src == null && i > 0) continue;
                m_Materials[i] = src == null ? new Material() : new Material(src);
                m_Materials[i].name = (src == null ? "Default-Material" : src.name) + " (Instance)";
            }
            instanced = true;
        }
        /// <summary>The renderer's own material: a copy of the shared one made on first use.</summary>
        public Material material { get { MakeOwn(); return m_Materials[0]; } set { sharedMaterial = value; instanced = true; } }
        public Material[] materials { get { MakeOwn(); return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); instanced = true; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Texture mainTexture;
        public Material() { name = "New Material"; }
        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            foreach (var p in source.floats) floats[p.Key] = p.Value;
            foreach (var p in source.colors) colors[p.Key] = p.Value;
        }
        public Color color { get => colors.TryGetValue("_Color", out var c) ? c : Color.white; set => colors["_Color"] = value; }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : (name == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f));
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class RenderTexture : Texture
    {
        public int depth;
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
    }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active GameObject tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }
        public RenderTexture targetTexture;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
    }

    public static class RenderSettings
    {
        static Material _skybox;
        public static Material skybox
        {
            get { if (_skybox == null) _skybox = new Material { name = "Default-Skybox" }; return _skybox; }
            set => _skybox = value;
        }
        public static bool fog;
        public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
        public static float fogStartDistance = 0f;
        public static float fogEndDistance = 300f;
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>Evaluates linearly between keys (tangents are ignored), clamped outside them.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys == null ? new Keyframe[0] : (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }
        public int length => keys == null ? 0 : keys.Length;
        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            var list = new List<Keyframe>(keys ?? new Keyframe[0]);
            int i = 0;
            while (i < list.Count && list[i].time < key.time) i++;
            if (i < list.Count && list[i].time == key.time) return -1;
            list.Insert(i, key);
            keys = list.ToArray();
            return i;
        }
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));
    }

    /// <summary>Screen size; the host may set it.</summary>
    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>Input that the host sets through <see cref="axes"/> and <see cref="touchList"/>.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly List<Touch> touchList = new List<Touch>();
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => touchList.ToArray();
        /// <summary>
        /// An axis missing from the table reads 0 here, whereas Unity throws an ArgumentException
        /// for an axis not set up in its Input Manager. Values come back exactly as the host set
        /// them, with no smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        /// <summary>
        /// Unity smooths GetAxis and leaves GetAxisRaw unsmoothed, but here both read the same
        /// stored number.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
    }

    // Inspector attributes: they carry no behaviour here.
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { public int order { get; set; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = true)]
    public class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [Serializable] class PersistentCall { public Object target; public string methodName; }
        // The editor's calls are serialized, so a clone keeps them, pointed at the clone's counterpart of
        // a target inside the cloned hierarchy; listeners added at run time are not.
        [SerializeField] List<PersistentCall> persistentCalls;
        List<UnityAction> calls;
        /// <summary>A call set up in the editor (a persistent call): the target is a UnityEngine.Object.</summary>
        public void AddPersistentListener(UnityAction call) => (persistentCalls ??= new List<PersistentCall>()).Add(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name });
        public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
        public void RemoveListener(UnityAction call) => calls?.Remove(call);
        public void RemoveAllListeners() => calls?.Clear();
        public void Invoke()
        {
            if (persistentCalls != null)
                foreach (var p in persistentCalls.ToArray())
                    if (p.target) ((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), p.target, p.methodName))();
            if (calls != null) foreach (var c in calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        /// <summary>
        /// This generic event holds only listeners added at run time and has no persistent calls,
        /// whereas Unity's UnityEvent&lt;T0&gt; also runs calls set up in the editor.
        /// </summary>
        List<UnityAction<T0>> calls;
        public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls?.Remove(call);
        public void RemoveAllListeners() => calls?.Clear();
        public void Invoke(T0 arg0) { if (calls != null) foreach (var c in calls.ToArray()) c(arg0); }
    }
}
