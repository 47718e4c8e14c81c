using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// An icon flying straight to the counter of its item; on landing it refreshes the counter and is gone.
/// </summary>
public class IconFlyer : MonoBehaviour
{
    // Flights under way: each flyer counts until it is destroyed.
    public static int FlyerCount;
    public GameObject core;
    public string flyerType;
    public string inventoryName;
    public FlyerTarget flyerSource;
    public bool ScaleInApproaching;
    public int inventoryValue;

    public string GetInventoryName()
    {
        return inventoryName;
    }

    public void LaunchStraight(float delay, Action onFinish)
    {
        FlyerCount++;
        StartCoroutine(LaunchCoroutine(delay, onFinish));
    }

    IEnumerator LaunchCoroutine(float delay, Action onFinish)
    {
        yield return new WaitForSeconds(delay);
        var counter = ItemCounter.counters.Find(x => x.ItemID == GetInventoryName());
        ObjectMoverStraight.MoveToGameObj(core, () => counter.transform, obj =>
        {
            counter.Refresh();
            if (onFinish != null)
            {
                onFinish();
            }
            Destroy(core);
        });
    }

    void OnDestroy()
    {
        FlyerCount--;
    }
}
