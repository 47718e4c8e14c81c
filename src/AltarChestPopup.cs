/// <summary>
/// The character's chest: opened, it shows the character's gift; else it waits on the map again.
/// </summary>
public class AltarChestPopup : AltarPopup
{
    public void Open()
    {
        Close();
        mBuilding.ShowOpenedChest();
        mBuilding.ShowPresentPopup();
    }

    public void Later()
    {
        Close();
        mBuilding.ShowClosedChestAgain();
    }
}
