using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SessionAssistant : MonoBehaviour
{
    public static SessionAssistant main;
    public Camera FieldCamera;
    // Counts the player's swaps.
    public int swapEvent;
    public LevelList levelList;
    // Buildings whose check waits until the win is over.
    public List<string> ObjectsToCheck = new List<string>();

    void Awake()
    {
        main = this;
    }

    // True while no chip on the field is in flight.
    public bool CanIWait()
    {
        return Slot.all.Values.All(s => !s.chip || s.chip.activePhysics);
    }

    // A new session of LevelProfile.main: no building waits for a check any more.
    public static void Reset()
    {
        main.ObjectsToCheck.Clear();
    }

    // Wins LevelProfile.main at once.
    public void YouWinHack()
    {
        var level = LevelProfile.main;
        var profile = ProfileAssistant.main.RealLocalProfile;
        profile.levels[level.level].Stage = Mathf.Max(profile.levels[level.level].Stage, 1);
        if (level.LevelType == LevelMapType.Altar)
        {
            profile.buildings[level.AltarBuildingName].Completed = true;
            ObjectsToCheck.Add(level.AltarBuildingName);
        }
        StartCoroutine(BackToMapCoroutine());
    }

    // Back on the map after the win, the map checks its buildings again, the listed ones too.
    IEnumerator BackToMapCoroutine()
    {
        yield return null;
        ObjectsToCheck.Clear();
        foreach (var building in LevelMap.main.CurrentLocation.GetComponentsInChildren<Building>())
        {
            LevelMap.main.CheckBuilding(building);
        }
    }
}
