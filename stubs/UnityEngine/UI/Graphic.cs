// Stand-in for UnityEngine.UI.Graphic (Unity UI): colour and the shared material of a UI element; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        /// <summary>Set by the host wherever the game reads it.</summary>
        public Material material;
    }
}
