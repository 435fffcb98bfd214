// Stand-in for PixelCrushers.DialogueSystem.UnityGUI (Dialogue System's legacy-GUI UI): only named in a using, so it holds one empty type.
namespace PixelCrushers.DialogueSystem.UnityGUI
{
    public class GUIRoot : AbstractUIRoot
    {
    }
}
