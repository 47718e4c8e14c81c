using UnityEngine;

/// <summary>
/// A popup page of an altar character, bound to the character that opened it.
/// </summary>
public class AltarPopup : MonoBehaviour
{
    protected AltarBuilding mBuilding;

    public void SetBuilding(AltarBuilding building)
    {
        mBuilding = building;
    }

    public void Close()
    {
        UIAssistant.main.ShowPreviousPage();
        mBuilding.ShowOnPopupClose();
    }
}
