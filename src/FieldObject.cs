/*
 * Abstract base of objects on the field; each kind says how it finds and takes a slot, and
 * supplies its frozen state, name and danger slots.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class FieldObject : MonoBehaviour
{
    public int Levels;
    public bool destroying;

    public abstract Slot GetSlot();
    public abstract void SetSlot(Slot s);
    public abstract bool Freezed { get; set; }
    public abstract string ObjectName { get; }
    public abstract List<Slot> GetDangeredSlots(List<Slot> stack, Slot targetSlot);
}
