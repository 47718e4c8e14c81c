using UnityEngine;

/// <summary>
/// Plays the game's sounds. There is no sound device here, so it tells what it would play.
/// </summary>
public class AudioAssistant : MonoBehaviour
{
    public static void Shot(string clip)
    {
        Debug.Log("AudioAssistant: " + clip);
    }
}
