// Stand-in for the MEC coroutine package (More Effective Coroutines), which no registry serves: float-yielding coroutines run by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal int mId;
    }

    public static class Timing
    {
        class Routine
        {
            public IEnumerator<float> e;
            public string tag;
            public float until;
            public Routine waitFor;
            public int frame;
            public bool done;
        }

        static Dictionary<int, Routine> sRoutines = new Dictionary<int, Routine>();
        static int sNextId;
        static Routine sCurrent;

        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine, string tag = null)
        {
            var r = new Routine { e = coroutine, tag = tag };
            var handle = new CoroutineHandle { mId = ++sNextId };
            sRoutines[handle.mId] = r;
            Step(r);
            return handle;
        }

        // The engine time to resume at.
        public static float WaitForSeconds(float seconds) { return Time.time + seconds; }

        // The running coroutine waits until the given one has finished.
        public static float WaitUntilDone(IEnumerator<float> coroutine)
        {
            var current = sCurrent;
            var h = RunCoroutine(coroutine);
            if (current != null) current.waitFor = sRoutines[h.mId];
            return float.NaN;
        }

        public static int KillCoroutines(string tag)
        {
            int n = 0;
            foreach (var r in sRoutines.Values)
                if (r.tag == tag && !r.done) { r.done = true; n++; }
            return n;
        }

        public static int KillCoroutines(CoroutineHandle handle)
        {
            if (!sRoutines.TryGetValue(handle.mId, out var r) || r.done) return 0;
            r.done = true;
            return 1;
        }

        static void Step(Routine r)
        {
            var previous = sCurrent;
            sCurrent = r;
            r.frame = EngineLoop.frameCount;
            r.waitFor = null;
            try
            {
                if (!r.e.MoveNext()) r.done = true;
                else r.until = float.IsNaN(r.e.Current) ? float.NegativeInfinity : r.e.Current;
            }
            catch (Exception e)
            {
                // Errors go to the console's error stream here, while MEC reports them through
                // Unity's debug log; in both cases the failing coroutine ends.
                Console.Error.WriteLine(e);
                r.done = true;
            }
            sCurrent = previous;
        }

        internal static void Step()
        {
            foreach (var pair in new List<KeyValuePair<int, Routine>>(sRoutines))
            {
                var r = pair.Value;
                if (!r.done && r.frame < EngineLoop.frameCount && Time.time >= r.until && (r.waitFor == null || r.waitFor.done))
                    Step(r);
                if (r.done) sRoutines.Remove(pair.Key);
            }
        }

        internal static void Clear()
        {
            sRoutines.Clear();
            sCurrent = null;
        }
    }
}

public static class MECExtensionMethods
{
    // Ends the coroutine once the object is destroyed.
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
    {
        while (gameObject && coroutine.MoveNext()) yield return coroutine.Current;
    }

    // Ends the coroutine once the condition answers false.
    public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, Func<bool> condition)
    {
        while (condition() && coroutine.MoveNext()) yield return coroutine.Current;
    }
}
