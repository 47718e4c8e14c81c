using System;

/// <summary>
/// A text of the game in the player's language.
/// </summary>
[Serializable]
public class LocalizedField
{
    public bool Enabled;
    public string Text;

    public string GetText()
    {
        return Text;
    }
}
