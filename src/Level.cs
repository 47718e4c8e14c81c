using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A level of the loaded map, on one of its paths; all holds them by level id.
/// </summary>
public class Level : MonoBehaviour
{
    public static Dictionary<int, Level> all = new Dictionary<int, Level>();
    public int path;
    public LevelProfile FirstStageProfile;

    void Awake()
    {
        all[FirstStageProfile.level] = this;
    }

    // The levels loaded are the current map's.
    public static Dictionary<int, List<LevelProfile>> GetCurrentWorldLevels()
    {
        return all.Values.GroupBy(x => x.path).ToDictionary(x => x.Key, x => x.Select(l => l.FirstStageProfile).ToList());
    }
}
