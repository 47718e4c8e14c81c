// Stand-in for Unity's player loop, time and coroutines (not the real engine): the host runs frames through EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; } = EngineLoop.FrameTime;
    }

    public class YieldInstruction { }
    public class WaitForEndOfFrame : YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mUntil;
        internal int mFrame;
        internal bool mDone;
    }

    public static class EngineLoop
    {
        /// <summary>
        /// Each frame advances time by exactly this fixed step, unlike Unity, where deltaTime
        /// follows the real frame rate.
        /// </summary>
        public const float FrameTime = 1 / 30f;
        public static int frameCount { get; private set; }
        internal static bool InFrame;
        internal static List<Object> sDestroyQueue = new List<Object>();
        static List<Coroutine> sCoroutines = new List<Coroutine>();
        static Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a lifecycle message, wherever it is declared, as Unity does; an exception is logged and the game goes on.
        internal static bool Call(Component c, string message)
        {
            var m = Method(c.GetType(), message);
            if (m == null) return false;
            try { m.Invoke(c, null); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
            return true;
        }

        static MethodInfo Method(Type type, string message)
        {
            if (sMethods.TryGetValue((type, message), out var found)) return found;
            MethodInfo m = null;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return sMethods[(type, message)] = m;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { mOwner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogWarning("Coroutine couldn't be started because " + owner.name + " is inactive");
                return co;
            }
            co.mStack.Push(routine);
            sCoroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner is null) return;
            foreach (var co in sCoroutines.Where(c => c.mOwner == (object)owner)) co.mDone = true;
        }

        static void Step(Coroutine co)
        {
            co.mFrame = frameCount;
            try
            {
                while (!co.mDone)
                {
                    var e = co.mStack.Peek();
                    if (!e.MoveNext())
                    {
                        co.mStack.Pop();
                        co.mDone = co.mStack.Count == 0;
                        continue;
                    }
                    if (e.Current is IEnumerator nested) { co.mStack.Push(nested); continue; }
                    co.mWait = e.Current;
                    if (co.mWait is WaitForSeconds w) co.mUntil = Time.time + w.mSeconds;
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                co.mDone = true;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.mDone || co.mOwner.mDestroyed) return false;
            if (co.mWait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.mFrame >= frameCount) return false;
            if (co.mWait is WaitForSeconds) return Time.time >= co.mUntil;
            return !(co.mWait is Coroutine inner) || inner.mDone;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (var co in sCoroutines.ToArray())
                if (Ready(co, endOfFrame)) Step(co);
            sCoroutines.RemoveAll(c => c.mDone || c.mOwner.mDestroyed);
        }

        static Behaviour[] Live()
        {
            return GameObject.sAll.ToArray().SelectMany(g => g.mComponents.ToArray()).OfType<MonoBehaviour>().ToArray();
        }

        // One frame: Starts, Updates, coroutines of both kinds, end of frame, then the frame's destroys.
        public static void Frame()
        {
            // No FixedUpdate or LateUpdate calls run in this frame, unlike Unity's player loop,
            // which also calls both.
            InFrame = true;
            frameCount++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            var live = Live();
            foreach (var b in live)
                if (b.mLive && !b.mStarted)
                {
                    b.mStarted = true;
                    Call(b, "Start");
                }
            foreach (var b in live)
                if (b.mLive && b.mStarted) Call(b, "Update");
            StepCoroutines(false);
            MEC.Timing.Step();
            StepCoroutines(true);
            InFrame = false;
            foreach (var o in sDestroyQueue.ToArray()) Object.DestroyImmediate(o);
            sDestroyQueue.Clear();
        }

        public static void Run(float seconds)
        {
            float end = Time.time + seconds - FrameTime / 2;
            while (Time.time < end) Frame();
        }

        // Empties the scene and the engine's clocks (for tests).
        public static void Clear()
        {
            foreach (var g in GameObject.sAll.ToArray())
                if (g.transform.parent is null) Object.DestroyImmediate(g);
            sCoroutines.Clear();
            sDestroyQueue.Clear();
            MEC.Timing.Clear();
            Time.time = 0;
            Input.sKeys.Clear();
        }

        // A mouse click: Unity's OnMouseUpAsButton, only through an enabled Collider2D.
        public static bool Click(GameObject target)
        {
            if (!target || !target.activeInHierarchy || !target.GetComponents<Collider2D>().Any(c => c.enabled)) return false;
            foreach (var b in target.GetComponents<MonoBehaviour>()) Call(b, "OnMouseUpAsButton");
            return true;
        }
    }
}
