/*
 * Raises or lowers the sorting order of every renderer below it, hidden ones too, by Raise; one
 * call of each cancels out.
 */
using UnityEngine;

public class SpriteSortOrderChanger : MonoBehaviour
{
    public int Raise = 10;

    public void IncreaseOrder()
    {
        ChangeOrder(Raise);
    }

    public void DecreaseOrder()
    {
        ChangeOrder(-Raise);
    }

    void ChangeOrder(int delta)
    {
        foreach (var r in GetComponentsInChildren<Renderer>(true))
        {
            r.sortingOrder += delta;
        }
    }
}
