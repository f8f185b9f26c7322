// Stand-in for the Unity engine, a host not rebuilt here: only what the scripts call, so that they run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public struct Vector2(float x, float y)
{
    public float x = x, y = y;
    public static implicit operator Vector3(Vector2 a) => new(a.x, a.y, 0);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
    internal N.Vector3 v => new(x, y, z);
    public static Vector3 zero = default, up = new(0, 1, 0);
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
    const float Rad = MathF.PI / 180;
    public static Quaternion identity = new(N.Quaternion.Identity);
    internal Quaternion inverse => new(N.Quaternion.Inverse(q));
    public static Quaternion Euler(Vector3 e) => new(N.Quaternion.CreateFromYawPitchRoll(e.y * Rad, e.x * Rad, e.z * Rad));
    public static Quaternion LookRotation(Vector3 f) => new(N.Quaternion.CreateFromRotationMatrix(N.Matrix4x4.CreateWorld(default, -f.v, N.Vector3.UnitY)));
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

public static class Time { public static float time, deltaTime; }

public static class Random { public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min); }

public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

public static class PlayerPrefs
{
    /// <summary>
    /// Prefs live in memory for one run here, where Unity keeps them on disk between runs.
    /// </summary>
    static Dictionary<string, float> values = new();
    public static int GetInt(string key) => (int)values.GetValueOrDefault(key);
    public static float GetFloat(string key) => values.GetValueOrDefault(key);
    public static void SetInt(string key, int value) => values[key] = value;
    public static void SetFloat(string key, float value) => values[key] = value;
}

/// <summary>
/// Only prints the URL; Unity opens it in the browser.
/// </summary>
public static class Application { public static void OpenURL(string url) => Console.WriteLine($"Opening {url}"); }

public class Object
{
    public string name;

    /// <summary>
    /// The clone gets only the name and pose, no components or children, unlike Unity, which copies
    /// the whole object.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var clone = new GameObject(original.name + "(Clone)");
        (clone.transform.position, clone.transform.rotation) = (position, rotation);
        return clone;
    }

    /// <summary>
    /// Destroys at once, where Unity waits until the end of the frame.
    /// </summary>
    public static void Destroy(GameObject o)
    {
        foreach (var child in o.transform.children.ToArray()) Destroy(child.gameObject);
        o.destroyed = true;
        Engine.objects.Remove(o);
        foreach (var b in o.Behaviours()) if (b.awoken) b.Call("OnDestroy");
    }
}

public class GameObject : Object
{
    internal List<Component> components = new();
    internal bool destroyed;
    public Transform transform { get; }
    public bool activeSelf { get; private set; } = true;
    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);
    internal MonoBehaviour[] Behaviours() => components.OfType<MonoBehaviour>().ToArray();
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public GameObject(string name) { this.name = name; transform = new() { gameObject = this }; Engine.objects.Add(this); }

    /// <summary>
    /// Deactivating calls no OnDisable here, unlike Unity.
    /// </summary>
    public void SetActive(bool value) { bool was = activeInHierarchy; activeSelf = value; if (!was && activeInHierarchy) Wake(); }

    void Wake()
    {
        foreach (var b in Behaviours()) b.Wake();
        foreach (var child in transform.children.ToArray()) if (child.gameObject.activeSelf) child.gameObject.Wake();
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        if (c is MonoBehaviour b && activeInHierarchy) b.Wake();
        return c;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

/// <summary>
/// A plain field: setting it calls neither OnEnable nor OnDisable, as Unity would.
/// </summary>
public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    internal object Call(string method) => GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);

    internal void Wake() { if (!awoken) Call("Awake"); awoken = true; if (enabled) Call("OnEnable"); }

    /// <summary>
    /// Whatever is yielded, the routine resumes on the next step, so WaitForSeconds would not wait
    /// as it does in Unity.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) Engine.routines.Add((this, routine)); }
    public void StartCoroutine(string method) => StartCoroutine((IEnumerator)Call(method));
    public void Invoke(string method, float seconds) => StartCoroutine(CallAt(method, Time.time + seconds));

    IEnumerator CallAt(string method, float time) { while (Time.time < time) yield return null; Call(method); }
}

public class Transform : Component
{
    Transform parentTransform;
    internal List<Transform> children = new();
    public Vector3 localPosition, localScale = new(1, 1, 1);
    public Quaternion localRotation = Quaternion.identity;
    public Transform parent { get => parentTransform; set { parentTransform?.children.Remove(this); (parentTransform = value)?.children.Add(this); } }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    Quaternion ParentRotation => parent?.rotation ?? Quaternion.identity;
    /// <summary>
    /// Parent scale is ignored, unlike Unity's world position.
    /// </summary>
    public Vector3 position { get => (parent?.position ?? default) + ParentRotation * localPosition; set => localPosition += ParentRotation.inverse * (value - position); }
    public Quaternion rotation { get => ParentRotation * localRotation; set => localRotation = ParentRotation.inverse * value; }
    public Vector3 forward => rotation * new Vector3(0, 0, 1);
}

public class RectTransform : Transform { public Vector2 sizeDelta; }

public class AnimationClip : Object;
public class AudioClip : Object;

public class Animation : Behaviour
{
    Dictionary<string, AnimationClip> clips = new();
    public AnimationClip clip;
    public void AddClip(AnimationClip added, string clipName) => clips[clipName] = added;
    public AnimationClip GetClip(string clipName) => clips.GetValueOrDefault(clipName);
    /// <summary>
    /// Does nothing, where Unity plays the default clip.
    /// </summary>
    public void Play() { }
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public void Play() => Console.WriteLine($"{gameObject.name} plays {clip?.name}");
}

public class AsyncOperation
{
    string scene;
    public float progress;
    public bool isDone;
    internal AsyncOperation(string scene) { this.scene = scene; Engine.load = this; }

    /// <summary>
    /// Four steps of 0.25 finish the load, which then only destroys every object; Unity would load
    /// the named scene.
    /// </summary>
    internal void Advance()
    {
        if ((progress += 0.25f) < 1) return;
        (isDone, Engine.load) = (true, null);
        foreach (var o in Engine.objects.ToArray()) if (!o.destroyed) Object.Destroy(o);
        Console.WriteLine($"Loaded scene {scene}");
    }
}

public static class Engine
{
    public static List<GameObject> objects = new();
    internal static List<(MonoBehaviour b, IEnumerator e)> routines = new();
    internal static AsyncOperation load;

    public static void Step(float deltaTime)
    {
        Time.time += Time.deltaTime = deltaTime;
        Each(b => { if (!b.started) b.Call("Start"); b.started = true; });
        Each(b => b.Call("Update"));
        foreach (var r in routines.ToArray()) if (!r.b.gameObject.activeInHierarchy || !r.e.MoveNext()) routines.Remove(r);
        Each(b => b.Call("LateUpdate"));
        load?.Advance();
    }

    static void Each(Action<MonoBehaviour> call)
    {
        foreach (var b in objects.ToArray().SelectMany(o => o.Behaviours())) if (b.enabled && b.gameObject.activeInHierarchy) call(b);
    }
}
