using UnityEngine;

/// <summary>
/// An icon that can fly to its counter; its name is the item's.
/// </summary>
public class FlyerTarget : MonoBehaviour
{
    public string flyerType;
}
