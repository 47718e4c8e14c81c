/*
 * A field object for a chip: its slot is the nearest Slot on it or its parents, placing it asks
 * the slot to take it, its name is the GameObject's, and it adds no slots to a danger list.
 */
using System.Collections.Generic;

public class AChipBase : FieldObject
{
    public Chip chip;
    // Whether this kind of chip falls with the slots' gravity.
    public bool Gravity = true;

    public override Slot GetSlot()
    {
        return GetComponentInParent<Slot>();
    }

    public override void SetSlot(Slot s)
    {
        s.OccupyByObject(this, true);
    }

    public override bool Freezed { get; set; }

    public override string ObjectName
    {
        get { return name; }
    }

    public override List<Slot> GetDangeredSlots(List<Slot> stack, Slot targetSlot)
    {
        return stack;
    }
}
