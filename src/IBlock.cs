/*
 * Base for field blocks bound to a slot. A block that can hold a chip disables that slot's gravity
 * component while attached and keeps it in mSlotGravity. Setting slot first restores the
 * previously held gravity and then disables the new slot's, so only one slot is held at a time.
 * Shading is recomputed after each change, except while the field is being created.
 */
using UnityEngine;
using System.Collections.Generic;
using MEC;
using System.Linq;
using Berry.Utils;

public abstract class IBlock : FieldObject
{
    public bool CanItContainChip;
    string mObjectName;
    protected Slot mSlot;
    protected SlotGravity mSlotGravity;

    public int GetLevels()
    {
        return Levels;
    }

    public Slot slot
    {
        get { return mSlot; }
        set
        {
            // Reassigning the same slot does nothing, so gravity is not restored and then disabled
            // again.
            if (mSlot != value)
            {
                RestoreSlotGravity();
                mSlot = value;
                if (mSlot)
                {
                    DisableSlotGravity();
                }
            }
        }
    }

    public override Slot GetSlot()
    {
        return slot;
    }

    public override void SetSlot(Slot s)
    {
        slot = s;
    }

    public override bool Freezed
    {
        get { return destroying; }
        set { destroying = value; }
    }

    public void RestoreSlotGravity()
    {
        if (mSlotGravity)
        {
            // Gravity is turned back on only when there is no slot or no chip, or when the chip
            // uses gravity. The held reference is dropped either way.
            if (!mSlot || !mSlot.chip || mSlot.chip.logic.Gravity)
            {
                mSlotGravity.enabled = true;
            }

            mSlotGravity = null;
            if (!FieldAssistant.main.FieldCreation)
            {
                SlotGravity.Reshading();
            }
        }
    }

    public void DisableSlotGravity()
    {
        if (CanItContainChip)
        {
            mSlotGravity = slot.slotGravity;
            if (mSlotGravity)
            {
                mSlotGravity.enabled = false;
                if (!FieldAssistant.main.FieldCreation)
                {
                    SlotGravity.Reshading();
                }
            }
        }
    }

    public override string ObjectName
    {
        get
        {
            if (mObjectName == null)
            {
                mObjectName = gameObject.name;
            }
            return mObjectName;
        }
    }

    public override List<Slot> GetDangeredSlots(List<Slot> stack, Slot targetSlot)
    {
        // A null target means the block's own slot, and a slot already in the stack is not added
        // twice.
        if (targetSlot == null) targetSlot = slot;
        if (!targetSlot || stack.Contains(targetSlot))
        {
            return stack;
        }
        stack.Add(targetSlot);
        return stack;
    }
}
