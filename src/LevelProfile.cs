using System;

/// <summary>
/// The level being played or chosen.
/// </summary>
[Serializable]
public class LevelProfile
{
    public static LevelProfile main;
    public int level;
}
