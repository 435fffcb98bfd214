// Stand-in for PixelCrushers.DialogueSystem.AbstractUIRoot (Dialogue System): the root object of a dialogue UI.
namespace PixelCrushers.DialogueSystem
{
    public abstract class AbstractUIRoot : UnityEngine.MonoBehaviour
    {
    }
}
