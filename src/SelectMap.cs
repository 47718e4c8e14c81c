using UnityEngine;

/// <summary>
/// The select-map page: sets up its map cards from the profile each time it shows.
/// </summary>
public class SelectMap : MonoBehaviour
{
    public static SelectMap main;
    public string TravelingBuildingId;

    void Awake()
    {
        main = this;
    }

    void OnEnable()
    {
        foreach (var card in GetComponentsInChildren<SelectMapCard>(true))
        {
            card.Init();
        }
    }

    public void SetPreviousCurrentMap()
    {
        var profile = ProfileAssistant.main.local_profile;
        profile.CurrentMap = Mathf.Max(1, profile.CurrentMap - 1);
    }

    public void UnlockMap(SelectMapCard card)
    {
        card.Unlock();
    }
}
