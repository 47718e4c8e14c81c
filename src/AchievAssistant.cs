/*
 * Counts achievement progress under a key that joins kind, type, parameter and map name with
 * slashes, as in "WorldSecondary/SecHelpAllCharacters/param/map"; main is set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the progress of the achievements, by kind and world.
/// </summary>
public class AchievAssistant : MonoBehaviour
{
    public static AchievAssistant main;
    public Dictionary<string, int> progress = new Dictionary<string, int>();
    public int checkedWorld;

    void Awake()
    {
        main = this;
    }

    public void ChangeAchievState(achievGlobalTypes globalType, achievTypes type, string param, string mapName, int delta)
    {
        var key = globalType + "/" + type + "/" + param + "/" + mapName;
        int value;
        // A missing key leaves value at 0, so a first delta of 1 stores 1; later deltas add up and
        // may be negative.
        progress.TryGetValue(key, out value);
        progress[key] = value + delta;
    }

    public void CreateAndCheckAchievsForWorldById(int worldId)
    {
        checkedWorld = worldId;
        DebugHelper.LogFormat(DebugName.Achievements, "Achievements of world {0} checked", worldId);
    }
}

public enum achievGlobalTypes
{
    WorldSecondary
}

public enum achievTypes
{
    SecHelpAllCharacters
}
