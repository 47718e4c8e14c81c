/*
 * Keeps the block registered in the shared object buffer while it exists and runs its chip-state
 * checks until it is destroyed.
 */
using MEC;
using Berry.Shapes;
using UnityEngine;

public class Branch : BlockBase
{
    void Awake()
    {
        ObjectBuffer.main.AddObject(this);
        Timing.RunCoroutine(CheckChipStates().CancelWith(gameObject));
    }
    private void OnDestroy()
    {
        ObjectBuffer.main.RemoveObject(this);
        DestroySelf();
    }
}
