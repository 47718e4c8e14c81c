/*
 * Keeps a registry of MonoBehaviour instances grouped by their exact runtime type, reachable
 * through the static main set in Awake. Callers register and unregister objects, then query by
 * type with an optional name filter. Lookups match the exact type key only, so a subclass instance
 * is not found under its base type.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectBuffer : MonoBehaviour
{
    public static ObjectBuffer main;
    Dictionary<System.Type, List<MonoBehaviour>> mContainer = new Dictionary<System.Type, List<MonoBehaviour>>();

    void Awake()
    {
        main = this;
    }

    public void AddObject(MonoBehaviour obj)
    {
        List<MonoBehaviour> list;
        // Duplicates are skipped, so each instance appears at most once in its type's list.
        if (mContainer.TryGetValue(obj.GetType(), out list))
        {
            if (!list.Contains(obj))
                list.Add(obj);
        }
        else
        {
            list = new List<MonoBehaviour>();
            mContainer.Add(obj.GetType(), list);
            list.Add(obj);
        }
    }

    public void RemoveObject(MonoBehaviour obj)
    {
        List<MonoBehaviour> list;
        if (mContainer.TryGetValue(obj.GetType(), out list))
            list.Remove(obj);
    }

    public List<T> GetObjectsOfType<T>(string objname=null)
    {
        List<T> objs = new List<T>();
        List<MonoBehaviour> list;
        if (mContainer.TryGetValue(typeof(T), out list))
        {

            if (!string.IsNullOrEmpty(objname))
            {
                objs.AddRange(list.Where(x => x.name == objname).Cast<T>());
            }
            else
                objs.AddRange(list.Cast<T>());
        }

        return objs;
    }

    public List<MonoBehaviour> GetObjectsOfType(System.Type tp, string objname = null)
    {
        List<MonoBehaviour> objs = new List<MonoBehaviour>();
        if (mContainer.TryGetValue(tp, out objs))
        {
            if (!string.IsNullOrEmpty(objname))
            {
                return objs.Where(x => x.name == objname).ToList();
            }
            // Returns the stored list itself, not a copy, so changes the caller makes to it alter
            // the registry.
            return objs;
        }

        return new List<MonoBehaviour>();
    }
}
