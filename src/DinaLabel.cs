using UnityEngine;

/// <summary>
/// A label whose text is a localized format.
/// </summary>
public class DinaLabel : MonoBehaviour
{
    public LocalizedField Text;

    public string GetText()
    {
        return Text.GetText();
    }
}
