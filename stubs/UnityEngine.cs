// Stand-in for the Unity engine, not the engine itself: objects and components, the frame loop with
// coroutines, input, transforms, box physics, cameras, audio that prints and UI text, with only what
// src/ and the start call. The host (example/) builds the scene and calls Engine.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    /// <summary>
    /// Unlike Unity, which destroys the object at the end of the frame, this stub deactivates it at
    /// once and drops it from the scene list.
    /// </summary>
    public static void Destroy(GameObject obj)
    {
        obj.SetActive(false);
        GameObject.All.Remove(obj);
    }
}

public class GameObject : Object
{
    internal static List<GameObject> All = new List<GameObject>();
    internal List<Component> Components = new List<Component>();
    public string tag = "Untagged";
    public bool activeSelf { get; private set; } = true;
    public Transform transform;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        All.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        Components.Add(component);
        // Networked scene objects wait, inactive, until a game starts (see NetworkManager).
        if (component is Networking.NetworkBehaviour)
            activeSelf = false;
        return component;
    }

    public T GetComponent<T>() where T : class
    {
        foreach (var component in Components)
            if (component is T found)
                return found;
        return null;
    }

    public static GameObject Find(string name) => All.Find(o => o.activeSelf && o.name == name);

    // The components of type T on active objects, in the order the objects were made.
    internal static List<T> Live<T>() where T : class
    {
        var found = new List<T>();
        foreach (var obj in All)
            if (obj.activeSelf)
                foreach (var component in obj.Components)
                    if (component is T match)
                        found.Add(match);
        return found;
    }

    public void SetActive(bool value)
    {
        if (activeSelf && !value)
            foreach (var component in Components)
                if (component is Behaviour behaviour && behaviour.enabled)
                    Engine.Disable(behaviour);
        activeSelf = value;
    }
}

public class Component
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class Behaviour : Component
{
    internal bool Awoken, Started;
    bool on = true;

    public bool enabled
    {
        get { return on; }
        set
        {
            // Only disabling calls back here; turning a script or object back on calls no OnEnable
            // in this stub, unlike Unity, which calls it.
            if (on && !value && gameObject.activeSelf)
                Engine.Disable(this);
            on = value;
        }
    }
}

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine(this, routine));
}

// The host's side of the stand-in: one call a frame, and a reset of all static state.
public static class Engine
{
    internal record Routine(Behaviour Owner, IEnumerator Body)
    {
        public float Due;
    }

    static List<Routine> routines = new List<Routine>();
    static int frames;

    public static void Frame()
    {
        Time.time = ++frames * Time.deltaTime;
        // Awake runs on the first frame a script is live, not when it is created or activated as
        // in Unity; objects activated during a frame are not in this list and wait for the next
        // one.
        var live = GameObject.Live<Behaviour>().FindAll(b => b.enabled);
        foreach (var behaviour in live)
            if (!behaviour.Awoken && Live(behaviour))
            {
                behaviour.Awoken = true;
                Call(behaviour, "Awake");
            }
        foreach (var behaviour in live)
            if (!behaviour.Started && Live(behaviour))
            {
                behaviour.Started = true;
                Call(behaviour, "Start");
            }
        foreach (var behaviour in live)
            if (behaviour.Started && Live(behaviour))
                Call(behaviour, "Update");
        foreach (var routine in routines.FindAll(r => r.Due <= Time.time + 0.0001f))
            if (routines.Remove(routine))
                Resume(routine);
        Input.keysDown.Clear();
    }

    public static void Reset()
    {
        GameObject.All.Clear();
        routines.Clear();
        frames = 0;
        Time.time = 0;
        Input.axes.Clear();
        Input.buttons.Clear();
        Input.keysDown.Clear();
        Networking.NetworkServer.active = Networking.NetworkClient.active = false;
        Networking.NetworkManager.singleton = null;
    }

    static bool Live(Behaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeSelf;

    internal static void Call(Behaviour behaviour, string method, params object[] args)
    {
        var found = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        found?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    internal static void Resume(Routine routine)
    {
        if (!routine.Body.MoveNext())
            return;
        routine.Due = Time.time + ((routine.Body.Current as WaitForSeconds)?.seconds ?? 0);
        routines.Add(routine);
    }

    internal static void Disable(Behaviour behaviour)
    {
        if (behaviour.Awoken)
            Call(behaviour, "OnDisable");
        // This stops a script's coroutines even when only its enabled flag is cleared; Unity stops
        // them on deactivation or destruction but not on disabling the script.
        routines.RemoveAll(r => r.Owner == behaviour);
    }
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// A fixed sixtieth of a second, where Unity measures each frame.
    /// </summary>
    public static float deltaTime => 1f / 60;
}

public enum KeyCode { C, H, S, X }

// Input that the host sets before a frame; a key stays down for one frame.
public static class Input
{
    public static Dictionary<string, float> axes = new Dictionary<string, float>();
    public static HashSet<string> buttons = new HashSet<string>();
    public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

    public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0;
    public static bool GetButton(string name) => buttons.Contains(name);
    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Vector3 zero => new Vector3();
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
    public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
}

public static class Random
{
    static System.Random source = new System.Random();

    public static int Range(int min, int max) => source.Next(min, max);
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 localEulerAngles;

    /// <summary>
    /// Angles add up unbounded here, so -20 stays -20; Unity reports localEulerAngles within 0 to
    /// 360.
    /// </summary>
    public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);

    // Turns a local direction by the angles: roll, then pitch, then yaw, as Unity orders them.
    public Vector3 TransformDirection(Vector3 direction)
    {
        Turn(ref direction.y, ref direction.x, localEulerAngles.z);
        Turn(ref direction.z, ref direction.y, localEulerAngles.x);
        Turn(ref direction.x, ref direction.z, localEulerAngles.y);
        return direction;
    }

    static void Turn(ref float a, ref float b, float degrees)
    {
        double angle = degrees * Math.PI / 180;
        float turnedA = (float)(a * Math.Cos(angle) + b * Math.Sin(angle));
        b = (float)(b * Math.Cos(angle) - a * Math.Sin(angle));
        a = turnedA;
    }
}

// A box around the object's position: solid, or a trigger when isTrigger is set.
public class Collider : Component
{
    public Vector3 center;
    public Vector3 size;
    public bool isTrigger;

    internal float Top => transform.position.y + center.y + size.y / 2;

    internal bool Holds(Vector3 point, bool flat)
    {
        var middle = transform.position + center;
        return Math.Abs(point.x - middle.x) <= size.x / 2 && Math.Abs(point.z - middle.z) <= size.z / 2
            && (flat || Math.Abs(point.y - middle.y) <= size.y / 2);
    }
}

// A point at the bottom of a walking body: it stands on solid boxes and enters trigger boxes.
public class CharacterController : Collider
{
    public bool isGrounded;
    List<Collider> inside = new List<Collider>();

    public void Move(Vector3 motion)
    {
        var from = transform.position;
        var to = from + motion;
        var boxes = GameObject.Live<Collider>().FindAll(b => !(b is CharacterController));
        isGrounded = false;
        foreach (var box in boxes)
            if (!box.isTrigger && box.Holds(to, true) && from.y >= box.Top - 0.001f && to.y <= box.Top)
            {
                to.y = box.Top;
                isGrounded = true;
            }
        transform.position = to;
        foreach (var box in boxes)
        {
            if (!box.isTrigger || !box.Holds(to, false))
                inside.Remove(box);
            else if (!inside.Contains(box))
            {
                inside.Add(box);
                foreach (var component in box.gameObject.Components)
                    if (component is Behaviour script && script.enabled)
                        Engine.Call(script, "OnTriggerEnter", this);
            }
        }
    }
}

public class Camera : Behaviour
{
    public static Camera main => GameObject.Live<Camera>().Find(c => c.enabled && c.tag == "MainCamera");
}

public class Renderer : Component
{
    public Material material;
}

public class Material : Object { }

public class AudioClip : Object { }

// Plays nothing: it prints the clip where a player would hear it.
public class AudioSource : Behaviour
{
    public void PlayOneShot(AudioClip clip, float volume)
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound {0} at volume {1}", clip.name, volume));
    }
}

public class SerializeField : Attribute { }

public class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName) { }
}
