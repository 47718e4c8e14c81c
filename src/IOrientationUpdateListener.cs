/// <summary>
/// Told when the screen turns between portrait and landscape, with whether it is on screen.
/// </summary>
public interface IOrientationUpdateListener
{
    void OrientationChanged(bool visible);
}
