using UnityEngine;

// Enabled while chips fall through the slot.
public class SlotGravity : MonoBehaviour
{
    // What the slot shows: no gravity, as of the last reshading.
    public bool shadow;

    public static void Reshading()
    {
        foreach (var slot in Slot.all.Values)
        {
            slot.slotGravity.shadow = !slot.slotGravity.enabled;
        }
    }
}
