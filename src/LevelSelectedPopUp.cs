using UnityEngine;

/// <summary>
/// The popup of a chosen level; a leaderboard inside it keeps the player's last place as it was.
/// </summary>
public class LevelSelectedPopUp : MonoBehaviour
{
}
