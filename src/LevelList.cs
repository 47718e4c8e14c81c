using UnityEngine;

/// <summary>
/// Loads a map: it becomes the profile's current map and the map page shows.
/// </summary>
public class LevelList : MonoBehaviour
{
    public void LoadMap(int mapIndex)
    {
        ProfileAssistant.main.local_profile.CurrentMap = mapIndex;
        UserProfileUtils.WriteLocalProfileOnDevice();
        UIAssistant.main.ShowPage("Map");
    }
}
