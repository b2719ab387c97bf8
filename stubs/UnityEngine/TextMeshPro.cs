// Stand-in for TextMeshPro (TMPro): a plain replacement with only the members that the game's
// scripts call. Own code; the dropdown is the UI stand-in's.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.UI.Dropdown
    {
    }
}
