using System;

/// <summary>
/// A count of an inventory item.
/// </summary>
[Serializable]
public class InventoryItemInfo
{
    public string ItemID;
    public int Count;
}
