using UnityEngine;

public class Chip : MonoBehaviour
{
    public AChipBase logic;
    public bool gravity = true;
    // Off while the chip flies.
    public bool activePhysics = true;
}
