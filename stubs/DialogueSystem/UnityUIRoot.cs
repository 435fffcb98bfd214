// Stand-in for PixelCrushers.DialogueSystem.UnityUIRoot (Dialogue System): the root of a Unity UI dialogue canvas.
namespace PixelCrushers.DialogueSystem
{
    public class UnityUIRoot : AbstractUIRoot
    {
    }
}
