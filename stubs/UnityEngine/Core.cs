// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform): not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        string mName = "";
        public virtual string name { get { return mName; } set { mName = value; } }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.mDestroyed, bn = b is null || b.mDestroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !(o is null) && !o.mDestroyed; }
        /// <summary>
        /// Only the name is returned here; Unity's ToString also appends the type in parentheses.
        /// </summary>
        public override string ToString() { return name; }

        // Destroys at the end of the current frame, or right away outside a frame.
        public static void Destroy(Object o)
        {
            if (!o) return;
            if (EngineLoop.InFrame) EngineLoop.sDestroyQueue.Add(o);
            else DestroyImmediate(o);
        }

        public static void DestroyImmediate(Object o)
        {
            if (o is GameObject g) g.DestroyTree();
            else if (o is Component c && !(o is Transform)) c.gameObject.RemoveComponent(c);
            else if (!(o is null)) o.mDestroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Clone(original, parent, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Clone(original, null, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return Clone(original, parent, position, rotation); }

        static T Clone<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            var copy = GameObject.CloneTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component) Serial.CopyFields(pair.Key, pair.Value, map);
            if (parent == null) copy.transform.localPosition = src.transform.position;
            copy.transform.mParent = parent;
            if (parent != null) parent.mChildren.Add(copy.transform);
            if (position != null) copy.transform.position = position.Value;
            if (rotation != null) copy.transform.rotation = rotation.Value;
            GameObject.RefreshTree(copy);
            return (T)map[original];
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var g in GameObject.sAll.ToArray())
                if (g.activeInHierarchy && g.GetComponent<T>() is T t) return t;
            return null;
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<GameObject> sAll = new List<GameObject>();
        internal List<Component> mComponents = new List<Component>();
        bool mActiveSelf = true;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            AddRaw(new Transform());
            sAll.Add(this);
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy
        {
            get { return !mDestroyed && mActiveSelf && (transform.mParent is null || transform.mParent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            RefreshTree(this);
        }

        public static GameObject Find(string name)
        {
            // Only a bare name matches here; Unity's GameObject.Find also takes a slash-separated
            // path.
            return sAll.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return ReplaceTransform(type);
            var c = (Component)Activator.CreateInstance(type, true);
            Serial.Init(c, 0);
            AddRaw(c);
            Refresh(c);
            return c;
        }

        // A UI object holds a RectTransform in place of its Transform.
        Transform ReplaceTransform(Type type)
        {
            var old = transform;
            if (type.IsInstanceOfType(old)) return old;
            var t = (Transform)Activator.CreateInstance(type, true);
            t.mGameObject = this;
            t.localPosition = old.localPosition;
            t.localRotation = old.localRotation;
            t.localScale = old.localScale;
            t.mParent = old.mParent;
            t.mChildren = old.mChildren;
            foreach (var ch in t.mChildren) ch.mParent = t;
            if (!(t.mParent is null)) t.mParent.mChildren[t.mParent.mChildren.IndexOf(old)] = t;
            mComponents[0] = t;
            return t;
        }

        internal void AddRaw(Component c)
        {
            c.mGameObject = this;
            mComponents.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            Kill(c);
            mComponents.Remove(c);
        }

        public T GetComponent<T>()
        {
            foreach (var c in mComponents)
                if (c is T t && !c.mDestroyed) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return mComponents.Where(c => !c.mDestroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (var ch in g.transform.mChildren.ToArray())
                Collect(ch.gameObject, includeInactive, list);
        }

        /// <summary>
        /// Inactive objects are searched too here, whereas Unity's GetComponentInParent by default
        /// returns components on active objects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.mParent)
                if (t.gameObject.GetComponent<T>() is T c) return c;
            return default(T);
        }

        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            // The copy keeps the source name unchanged; Unity appends "(Clone)" to the name of the
            // instantiated root.
            var g = new GameObject(src.name) { layer = src.layer, mActiveSelf = src.mActiveSelf };
            map[src] = g;
            if (src.transform is RectTransform) g.ReplaceTransform(typeof(RectTransform));
            map[src.transform] = g.transform;
            foreach (var c in src.mComponents.Skip(1).Where(c => !c.mDestroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Serial.Init(n, 0);
                if (c is Behaviour b) ((Behaviour)n).mEnabled = b.mEnabled;
                g.AddRaw(n);
                map[c] = n;
            }
            foreach (var ch in src.transform.mChildren)
            {
                var cg = CloneTree(ch.gameObject, map);
                cg.transform.mParent = g.transform;
                g.transform.mChildren.Add(cg.transform);
            }
            return g;
        }

        // Brings every component of the subtree in line with its activity: Awake once when first
        // active, OnEnable / OnDisable on changes, coroutines stopped on deactivation.
        internal static void RefreshTree(GameObject g)
        {
            foreach (var c in g.mComponents.ToArray()) Refresh(c);
            foreach (var ch in g.transform.mChildren.ToArray()) RefreshTree(ch.gameObject);
        }

        internal static void Refresh(Component c)
        {
            var g = c.gameObject;
            if (c.mDestroyed || g.mDestroyed) return;
            if (g.activeInHierarchy && !c.mAwoken)
            {
                c.mAwoken = true;
                EngineLoop.Call(c, "Awake");
            }
            bool live = !c.mDestroyed && g.activeInHierarchy && (!(c is Behaviour b) || b.mEnabled);
            if (live != c.mLive)
            {
                c.mLive = live;
                EngineLoop.Call(c, live ? "OnEnable" : "OnDisable");
            }
            if (!g.activeInHierarchy) EngineLoop.StopAll(c as MonoBehaviour);
        }

        static void Kill(Component c)
        {
            if (c.mDestroyed) return;
            if (c.mLive)
            {
                c.mLive = false;
                EngineLoop.Call(c, "OnDisable");
            }
            if (c.mAwoken) EngineLoop.Call(c, "OnDestroy");
            EngineLoop.StopAll(c as MonoBehaviour);
            c.mDestroyed = true;
        }

        internal void DestroyTree()
        {
            if (mDestroyed) return;
            foreach (var c in mComponents.ToArray()) Kill(c);
            foreach (var ch in transform.mChildren.ToArray()) ch.gameObject.DestroyTree();
            mDestroyed = true;
            var p = transform.mParent;
            if (!(p is null)) p.mChildren.Remove(transform);
            sAll.Remove(this);
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;
        internal bool mAwoken, mLive, mStarted;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return mGameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                GameObject.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { EngineLoop.StopAll(this); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // World position is the parent's position plus the local one (no parent rotation or scale).
        public Vector3 position
        {
            get { return mParent is null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent is null ? value : value - mParent.position; }
        }
        /// <summary>
        /// rotation is only localRotation here; in Unity it also includes every parent's rotation.
        /// </summary>
        public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public int childCount { get { return mChildren.Count; } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            if (!(mParent is null)) mParent.mChildren.Remove(this);
            mParent = newParent;
            if (!(newParent is null)) newParent.mChildren.Add(this);
            if (worldPositionStays) position = world;
            GameObject.RefreshTree(gameObject);
        }

        public Transform GetChild(int index) { return mChildren[index]; }
        /// <summary>
        /// A root object gives 0 here; in Unity it gives its index among the scene's root objects.
        /// </summary>
        public int GetSiblingIndex() { return mParent is null ? 0 : mParent.mChildren.IndexOf(this); }
        /// <summary>
        /// Only a direct child's exact name matches here; Unity's Transform.Find also takes a
        /// slash-separated path through descendants.
        /// </summary>
        public Transform Find(string n) { return mChildren.FirstOrDefault(c => c.name == n); }
        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    // What Unity keeps of a component through a scene load and a clone: its serialized fields.
    static class Serial
    {
        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsSerializable && t.Namespace != "System" && !typeof(Delegate).IsAssignableFrom(t));
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
                        yield return f;
        }

        // Fields left null get what a loaded scene gives them: events, empty arrays and lists, data objects.
        internal static void Init(object o, int depth)
        {
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (depth < 5 && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    var v = Activator.CreateInstance(t);
                    Init(v, depth + 1);
                    f.SetValue(o, v);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (v is Events.UnityEventBase) return Activator.CreateInstance(t);
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            var copy = Activator.CreateInstance(t);
            if (v is IList list)
                foreach (var x in list) ((IList)copy).Add(Copy(x, map));
            else
                CopyFields(v, copy, map);
            return copy;
        }
    }
}
