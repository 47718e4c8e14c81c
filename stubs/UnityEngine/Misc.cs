// Stand-in for Unity's smaller UnityEngine classes: logging, input, screen, JSON, camera, animator... (not the real engine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Screen
    {
        /// <summary>
        /// Settable fields with a fixed 1080×1920 default; in Unity these are read-only and come
        /// from the device.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public enum KeyCode { None, LeftShift, RightShift, Space, Escape, Return }

    public static class Input
    {
        internal static HashSet<KeyCode> sKeys = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => sKeys.Contains(key);
        public static void SetKey(KeyCode key, bool down) { if (down) sKeys.Add(key); else sKeys.Remove(key); }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Knows only Default and UI. Other built-in Unity layers, such as Water (4 in Unity), give
        /// -1 here.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "UI" ? 5 : -1;
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes public read-write properties here, which Unity's
        /// JsonUtility skips.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, IgnoreReadOnlyProperties = true, WriteIndented = prettyPrint });
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistent");
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            float ppu = Screen.height / (2 * orthographicSize);
            Vector3 p = transform.position;
            return new Vector3((world.x - p.x) * ppu + Screen.width / 2f, (world.y - p.y) * ppu + Screen.height / 2f, world.z);
        }
    }

    public class Collider2D : Behaviour { }

    public class Renderer : Component
    {
        public string sortingLayerName;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        public float startLifetime = 1, duration = 5;
        public bool isPlaying;
        public MainModule main => new MainModule(this);
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        public struct MainModule
        {
            ParticleSystem mSystem;
            public MainModule(ParticleSystem system) { mSystem = system; }
            public float duration { get => mSystem.duration; set => mSystem.duration = value; }
        }
    }

    public class Animator : Behaviour
    {
        public float ClipLength = 0.5f;
        public string DefaultStateName = "", DefaultStateTag = "";
        Dictionary<string, int> mInts = new Dictionary<string, int>();
        string mTrigger;
        float mUntil;
        bool InTrigger => mTrigger != null && Time.time < mUntil;
        public string CurrentState => InTrigger ? mTrigger : DefaultStateName;
        public void SetTrigger(string name) { mTrigger = name; mUntil = Time.time + ClipLength; }
        public void SetInteger(string name, int value) => mInts[name] = value;
        public int GetInteger(string name) => mInts.TryGetValue(name, out int v) ? v : 0;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(CurrentState, InTrigger ? mTrigger : DefaultStateTag);
    }

    public struct AnimatorStateInfo
    {
        string mName, mTag;
        public AnimatorStateInfo(string name, string tag) { mName = name; mTag = tag; }
        public bool IsName(string name) => name == mName;
        public bool IsTag(string tag) => tag == mTag;
    }
}
