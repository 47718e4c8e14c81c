using System.Linq;
using UnityEngine;

public class SessionAssistant : MonoBehaviour
{
    public static SessionAssistant main;
    public Camera FieldCamera;
    // Counts the player's swaps.
    public int swapEvent;
    public LevelList levelList;

    void Awake()
    {
        main = this;
    }

    // True while no chip on the field is in flight.
    public bool CanIWait()
    {
        return Slot.all.Values.All(s => !s.chip || s.chip.activePhysics);
    }
}
