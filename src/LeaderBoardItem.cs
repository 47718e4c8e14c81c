using TMPro;
using UnityEngine;

/// <summary>
/// One row of the leaderboard: a player's name and place, and the marks of a change of places.
/// </summary>
public class LeaderBoardItem : MonoBehaviour
{
    public TextMeshProUGUI nameLabel;
    public TextMeshProUGUI placeLabel;
    public GameObject greenBg;
    public UserAvatar avatar;
    public GameObject winnerMark;
    public GameObject riseMark;
    public GameObject loserMark;

    public void Set(User user, int index)
    {
        nameLabel.text = user.name;
        placeLabel.text = (index + 1).ToString();
        avatar.currentUser = user is UserProfile;
        greenBg.SetActive(avatar.currentUser);
    }

    // The winner mark at the top place, the rise mark elsewhere; the loser mark on the row overtaken.
    public void SetWinnerOrLoserMark(bool winner, bool first)
    {
        winnerMark.SetActive(winner && first);
        riseMark.SetActive(winner && !first);
        loserMark.SetActive(!winner);
    }
}
