// Stand-in for Sirenix.OdinInspector.SerializedMonoBehaviour (Odin Inspector): a plain MonoBehaviour.
namespace Sirenix.OdinInspector
{
    public class SerializedMonoBehaviour : UnityEngine.MonoBehaviour
    {
    }
}
