/// <summary>
/// An icon flying over the UI.
/// </summary>
public class IconUIFlyer : IconFlyer
{
}
