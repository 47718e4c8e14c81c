/*
 * Owns the local profile: main is set in Awake, RealLocalProfile returns that same object, and
 * SaveUserInventory writes it through UserProfileUtils.
 */
using UnityEngine;

public class ProfileAssistant : MonoBehaviour
{
    public static ProfileAssistant main;
    public UserProfile local_profile = new UserProfile();

    // The map reads and writes the same profile.
    public UserProfile RealLocalProfile
    {
        get { return local_profile; }
    }

    void Awake()
    {
        main = this;
    }

    public void SaveUserInventory()
    {
        UserProfileUtils.WriteLocalProfileOnDevice();
    }
}
