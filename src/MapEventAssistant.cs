using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the map's named events one at a time, lowest priority first, each until it is removed.
/// </summary>
public class MapEventAssistant : MonoBehaviour
{
    public static MapEventAssistant main;

    class MapEvent
    {
        public MapEventNames name;
        public Action<object> action;
        public object param;
        public int priority;
        public bool removeOnRun;
    }

    List<MapEvent> mEvents = new List<MapEvent>();
    MapEvent mRunning;

    void Awake()
    {
        main = this;
    }

    public void AddEvent(MapEventNames name, Action action, int priority = 0, bool duplicate = false, bool wait = true, bool removeOnRun = false)
    {
        AddEvent(name, p => action(), priority, null, duplicate, wait, removeOnRun);
    }

    // duplicate: queued even when one of that name already is; an event that does not wait, or is
    // removed on run, lets the next one start as soon as it has run.
    public void AddEvent(MapEventNames name, Action<object> action, int priority, object param, bool duplicate, bool wait, bool removeOnRun)
    {
        if (!duplicate && EventExists(name))
        {
            return;
        }
        DebugHelper.LogFormat(DebugName.MapEventAssistant, "AddEvent {0}", name);
        mEvents.Add(new MapEvent { name = name, action = action, param = param, priority = priority, removeOnRun = removeOnRun || !wait });
    }

    public void RemoveEvent(MapEventNames name)
    {
        mEvents.RemoveAll(x => x.name == name);
        if (mRunning != null && mRunning.name == name)
        {
            mRunning = null;
        }
    }

    public bool EventExists(MapEventNames name)
    {
        return mEvents.Exists(x => x.name == name) || (mRunning != null && mRunning.name == name);
    }

    void Update()
    {
        if (mRunning != null || mEvents.Count == 0)
        {
            return;
        }
        // The first of the lowest priority.
        mRunning = mEvents.OrderBy(x => x.priority).First();
        mEvents.Remove(mRunning);
        var running = mRunning;
        running.action(running.param);
        if (running.removeOnRun && mRunning == running)
        {
            mRunning = null;
        }
    }
}

public enum MapEventNames
{
    GoToCharacter,
    ShowDialogCloud,
    CharacterTutorial,
    ShowCurrentLevel,
    OpenLevels
}
