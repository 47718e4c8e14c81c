/// <summary>
/// Whether the player's input is taken at all.
/// </summary>
public static class ZXInteraction
{
    public static bool GlobalInteraction = true;

    public static void SetGlobalInteraction(bool enabled, bool immediate)
    {
        GlobalInteraction = enabled;
    }
}
