/// <summary>
/// The character's level, to play.
/// </summary>
public class AltarPlayLevelPopup : AltarPopup
{
}
