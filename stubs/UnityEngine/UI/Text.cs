// Stand-in for UnityEngine.UI.Text (Unity UI): holds its string; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        public string text = "";
        public bool supportRichText = true;
    }
}
