/// <summary>
/// The character trades its reward to the player.
/// </summary>
public class AltarTradingPopup : AltarPopup
{
    public void Trade()
    {
        Close();
        mBuilding.ObtainReward();
    }
}
