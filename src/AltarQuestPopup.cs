/// <summary>
/// The character's quest.
/// </summary>
public class AltarQuestPopup : AltarPopup
{
}
