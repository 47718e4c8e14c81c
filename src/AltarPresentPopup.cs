/// <summary>
/// The gift popup of an altar character, filled from the character's YourPresentPopupData.
/// </summary>
public class AltarPresentPopup : YourPresentPopupBase
{
    public void SetBuilding(AltarBuilding building)
    {
        SetData(building.GetComponent<YourPresentPopupData>());
    }
}
