// Stand-in for UnityEngine.UI.Graphic (Unity UI): colour and the shared material of a UI element; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        private static Material defaultMaterial;

        public Color color = Color.white;

        [SerializeField]
        private Material m_Material;

        /// <summary>Without its own material a graphic uses the one default material all graphics share.</summary>
        public Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (defaultMaterial == null) defaultMaterial = new Material(Shader.Find("UI/Default"));
                return defaultMaterial;
            }
            set { m_Material = value; }
        }
    }
}
