using UnityEngine;

/// <summary>
/// A tab's badge: shown while the profile's counter says there is something new (1).
/// </summary>
public class WorldNotificationCounter : MonoBehaviour
{
    public NotificationCounterNames counterName;
    public GameObject badge;

    void OnEnable()
    {
        UpdateCounter();
    }

    public void UpdateCounter()
    {
        badge.SetActive(ProfileAssistant.main.local_profile.WorldNotificationCounters[counterName] == 1);
    }
}
