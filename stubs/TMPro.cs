// Stand-in for TextMesh Pro's TMPro namespace (not the real package).
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour { public string text; }
}
