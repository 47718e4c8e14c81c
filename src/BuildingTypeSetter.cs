using UnityEngine;

/// <summary>
/// Which collections tab a building belongs to.
/// </summary>
public class BuildingTypeSetter : MonoBehaviour
{
    public BuildingType buildingType;
}

public enum BuildingType
{
    Character,
    Building,
    Obstacle
}
