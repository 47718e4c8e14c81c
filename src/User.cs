using System;
using System.Collections.Generic;

/// <summary>
/// A player as the leaderboard sees it: a name and the best score on each level.
/// </summary>
[Serializable]
public class User
{
    public string name;
    public Dictionary<int, int> scores = new Dictionary<int, int>();

    public int GetScore(int level)
    {
        int score;
        scores.TryGetValue(level, out score);
        return score;
    }
}
