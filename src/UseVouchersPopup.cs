using UnityEngine;

/// <summary>
/// The page that offers vouchers for travel; its voucher purchasers sit beside it.
/// </summary>
public class UseVouchersPopup : MonoBehaviour
{
}
