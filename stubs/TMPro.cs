// Stand-in for TextMeshPro (TMPro): text and colour as state, with no drawing.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;

        public void SetText(string text) { this.text = text; }
    }

    /// <summary>Text in the world.</summary>
    public class TextMeshPro : TMP_Text { }

    /// <summary>Text on the UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }
}
