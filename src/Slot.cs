using System.Collections.Generic;
using UnityEngine;

public class Slot : MonoBehaviour
{
    // Every live slot, keyed by its position on the field.
    public static Dictionary<Vector2, Slot> all = new Dictionary<Vector2, Slot>();
    public Chip chip;
    public SlotGravity slotGravity;

    void Awake()
    {
        all[transform.localPosition] = this;
    }

    void OnDestroy()
    {
        all.Remove(transform.localPosition);
    }

    // The object becomes the slot's content and stands in it; a chip leaves the slot it stood in.
    public void OccupyByObject(FieldObject obj, bool force)
    {
        var c = obj.GetComponent<Chip>();
        if (c)
        {
            var old = obj.GetComponentInParent<Slot>();
            if (old && old.chip == c)
            {
                old.chip = null;
            }
            chip = c;
        }
        else
        {
            obj.SetSlot(this);
        }
        obj.transform.SetParent(transform, false);
        obj.transform.localPosition = Vector3.zero;
    }
}
