// Stand-in for the iTween tweening library: linear scale tweens only (not the real library).
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds a component that waits out "delay", moves localScale linearly over "time" and
/// then destroys itself. Unlike iTween, easetype, oncomplete and every other key are ignored.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    Hashtable mArgs;
    bool mBy, mStarted;
    float mBegin, mEnd;
    Vector3 mFrom, mTo;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ScaleBy(GameObject target, Hashtable args) => Launch(target, args, true);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, false);

    static void Launch(GameObject target, Hashtable args, bool by)
    {
        iTween t = target.AddComponent<iTween>();
        t.mArgs = args;
        t.mBy = by;
        t.mBegin = Time.time + Get(args, "delay", 0);
        t.mEnd = t.mBegin + Get(args, "time", 1);
    }

    static float Get(Hashtable args, string key, float fallback) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;

    void Update()
    {
        if (mArgs == null || Time.time < mBegin) return;
        if (!mStarted)
        {
            mStarted = true;
            Vector3 s = mFrom = transform.localScale;
            if (mBy) mTo = new Vector3(s.x * Get(mArgs, "x", 1), s.y * Get(mArgs, "y", 1), s.z * Get(mArgs, "z", 1));
            else mTo = mArgs.ContainsKey("scale") ? (Vector3)mArgs["scale"] : new Vector3(Get(mArgs, "x", s.x), Get(mArgs, "y", s.y), Get(mArgs, "z", s.z));
        }
        bool done = Time.time >= mEnd;
        transform.localScale = done ? mTo : Vector3.LerpUnclamped(mFrom, mTo, (Time.time - mBegin) / (mEnd - mBegin));
        if (done) Destroy(this);
    }
}
