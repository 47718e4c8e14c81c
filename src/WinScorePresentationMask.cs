using TMPro;
using UnityEngine;

/// <summary>
/// Shows the player's score on the selected level.
/// </summary>
public class WinScorePresentationMask : MonoBehaviour
{
    public TextMeshProUGUI scoreLabel;

    public void Refresh()
    {
        scoreLabel.text = ProfileAssistant.main.local_profile.GetScore(LevelProfile.main.level).ToString();
    }
}
