/*
 * Holds the inspector-set content of a present popup: title parts, description, reward items,
 * image and a callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class YourPresentPopupData : MonoBehaviour
{
    public LocalizedField PopupTitle1;
    public LocalizedField PopupTitle2;

    public LocalizedField PopupDescription;

    public InventoryItemInfo[] RewardItems;

    public GameObject PopupImage;

    public UnityEvent GotItEvent;
}
