using UnityEngine;

/// <summary>
/// A store purchaser of a voucher for the map it is told of. No purchase is made in this repository.
/// </summary>
public class BerryStorePurchaserVoucher : MonoBehaviour
{
    public int MapIndex;
}
