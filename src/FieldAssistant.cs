using UnityEngine;

public class FieldAssistant : MonoBehaviour
{
    public static FieldAssistant main;
    public bool FieldCreation;

    void Awake()
    {
        main = this;
        // The Game pools are made as the field's scene loads, before its chips wake.
        PoolManager.main.CreatePools(PoolManager.PoolType.Game);
    }

    // Builds the field from what the scene put in the slots, then shades it once.
    void Start()
    {
        FieldCreation = true;
        foreach (var slot in Slot.all.Values)
        {
            foreach (var obj in slot.GetComponentsInChildren<FieldObject>())
            {
                slot.OccupyByObject(obj, true);
            }
        }
        FieldCreation = false;
        SlotGravity.Reshading();
    }
}
