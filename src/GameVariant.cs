using UnityEngine;

/// <summary>
/// The game's variant settings.
/// </summary>
public class GameVariant : MonoBehaviour
{
    public static GameVariant main;
    public bool InfinityLife;

    void Awake()
    {
        main = this;
    }
}
