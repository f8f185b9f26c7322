// Stand-in for the Unity engine, a host that is not rebuilt here: only what the game's scripts call, so
// that they build and run. Engine.Step plays one frame; sounds, links and scene loads are printed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 a) => new(a.x, a.y, 0);
    }

    public struct Vector3
    {
        internal N.Vector3 v;
        internal Vector3(N.Vector3 v) => this.v = v;
        public Vector3(float x, float y, float z) => v = new(x, y, z);
        public float x => v.X;
        public float y => v.Y;
        public float z => v.Z;
        public static readonly Vector3 zero = default, up = new(0, 1, 0);
        public Vector3 normalized => new(N.Vector3.Normalize(v));
        public static float Distance(Vector3 a, Vector3 b) => N.Vector3.Distance(a.v, b.v);
        public static Vector3 ProjectOnPlane(Vector3 a, Vector3 n) => new(a.v - N.Vector3.Dot(a.v, n.v) / n.v.LengthSquared() * n.v);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.v + b.v);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.v - b.v);
        public static Vector3 operator -(Vector3 a) => new(-a.v);
        public static Vector3 operator *(Vector3 a, float f) => new(a.v * f);
    }

    public struct Quaternion
    {
        internal N.Quaternion q;
        internal Quaternion(N.Quaternion q) => this.q = q;
        public static readonly Quaternion identity = new(N.Quaternion.Identity);
        public static Quaternion Euler(Vector3 e) => new(N.Quaternion.CreateFromYawPitchRoll(e.y * MathF.PI / 180, e.x * MathF.PI / 180, e.z * MathF.PI / 180));
        public static Quaternion LookRotation(Vector3 f) => new(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(N.Vector3.Zero, -f.v, N.Vector3.UnitY)));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new(N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp(t, 0, 1)));
        public static Quaternion operator *(Quaternion a, Quaternion b) => new(a.q * b.q);
        public static Vector3 operator *(Quaternion a, Vector3 b) => new(N.Vector3.Transform(b.v, a.q));
    }

    public static class Mathf
    {
        public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    /// <summary>Kept in memory for the process; a key never set reads 0.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new();
        public static int GetInt(string key) => values.GetValueOrDefault(key) is int i ? i : 0;
        public static float GetFloat(string key) => values.GetValueOrDefault(key) is float f ? f : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine($"Opening {url}");
    }

    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var clone = new GameObject(original.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        public static void Destroy(GameObject o)
        {
            foreach (var child in o.transform.children.ToArray()) Destroy(child.gameObject);
            o.destroyed = true;
            o.transform.parent = null;
            Engine.objects.Remove(o);
            foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken)) b.Call("OnDestroy");
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool destroyed;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!was && activeInHierarchy) Wake();
        }

        void Wake()
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) b.Wake();
            foreach (var child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>The engine calls the scripts' private lifecycle methods by name.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal object Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

        internal void Wake()
        {
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled) Call("OnEnable");
        }

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.routines.Add((this, routine));
        }

        public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Call(method));

        public void Invoke(string method, float seconds) => Engine.invokes.Add((this, method, Time.time + seconds));
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition, localScale = new(1, 1, 1);
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : new(N.Vector3.Transform((value - parent.position).v, N.Quaternion.Inverse(parent.rotation.q)));
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : new(N.Quaternion.Inverse(parent.rotation.q) * value.q);
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);

        /// <summary>Moves in the transform's own space, as the engine does by default.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class AnimationClip : Object { }

    public class AudioClip : Object { }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new();
        public AnimationClip clip;
        public void AddClip(AnimationClip added, string clipName) => clips[clipName] = added;
        public AnimationClip GetClip(string clipName) => clips.GetValueOrDefault(clipName);
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => Console.WriteLine($"{gameObject.name} plays {clip?.name}");
    }

    public class AsyncOperation
    {
        internal string scene;
        public float progress { get; private set; }
        public bool isDone { get; private set; }

        /// <summary>Rises by a quarter a frame; when done, the old scene's objects are destroyed.</summary>
        internal void Advance()
        {
            if ((progress += 0.25f) < 1) return;
            isDone = true;
            Engine.loads.Remove(this);
            foreach (var o in Engine.objects.ToArray()) if (!o.destroyed) Object.Destroy(o);
            Console.WriteLine($"Loaded scene {scene}");
        }
    }

    /// <summary>The host's frame loop: Step(deltaTime) plays one frame.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour b, IEnumerator e)> routines = new();
        internal static readonly List<(MonoBehaviour b, string method, float time)> invokes = new();
        internal static readonly List<AsyncOperation> loads = new();

        public static void Step(float deltaTime)
        {
            Time.time += deltaTime;
            Time.deltaTime = deltaTime;
            Each(b => { if (!b.started) { b.started = true; b.Call("Start"); } });
            Each(b => b.Call("Update"));
            foreach (var r in routines.ToArray()) if (!r.b.gameObject.activeInHierarchy || !r.e.MoveNext()) routines.Remove(r);
            foreach (var i in invokes.ToArray().Where(i => i.time <= Time.time))
            {
                invokes.Remove(i);
                if (!i.b.gameObject.destroyed) i.b.Call(i.method);
            }
            Each(b => b.Call("LateUpdate"));
            foreach (var load in loads.ToArray()) load.Advance();
        }

        static void Each(Action<MonoBehaviour> call)
        {
            foreach (var b in objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>()))
                if (b.enabled && b.gameObject.activeInHierarchy) call(b);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public RectTransform rectTransform { get; } = new();
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var load = new AsyncOperation { scene = sceneName };
            Engine.loads.Add(load);
            return load;
        }
    }
}

namespace UnityStandardAssets.ImageEffects
{
    /// <summary>Draws nothing here: there is no renderer.</summary>
    public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
