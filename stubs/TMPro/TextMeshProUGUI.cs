// Stand-in for TMPro.TextMeshProUGUI (TextMeshPro): a UI text that holds its string; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
        public bool richText = true;
    }
}
