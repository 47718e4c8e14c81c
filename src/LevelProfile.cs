using System;
using UnityEngine;

/// <summary>
/// The level being played or chosen.
/// </summary>
[Serializable]
public class LevelProfile
{
    public static LevelProfile main;
    public int level;
    public int levelNumber;
    public LevelMapType LevelType;
    public string AltarBuildingName;
    public Vector3 LevelButtonPosition;
}

public enum LevelMapType
{
    Regular,
    Altar
}
