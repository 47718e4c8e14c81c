/*
 * Saves the local profile, or only its world notification counters, as indented JSON from
 * JsonUtility into files under Application.persistentDataPath.
 */
using System.IO;
using UnityEngine;

public static class UserProfileUtils
{
    public static void WriteLocalProfileOnDevice()
    {
        Write("profile.json", ProfileAssistant.main.local_profile);
    }

    public static void WriteElementStates(bool immediately)
    {
        Write("elements.json", ProfileAssistant.main.local_profile.WorldNotificationCounters);
    }

    static void Write(string fileName, object data)
    {
        // CreateDirectory does nothing when the folder already exists.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Path.Combine(Application.persistentDataPath, fileName), JsonUtility.ToJson(data, true));
    }
}
