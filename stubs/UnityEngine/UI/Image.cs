// Stand-in for UnityEngine.UI.Image (Unity UI): holds its sprite and fill; nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}
