// Stand-in for PixelCrushers.DialogueSystem.DialogueDatabase (Dialogue System): conversations loaded from Resources JSON.
namespace PixelCrushers.DialogueSystem
{
    public class DialogueDatabase : UnityEngine.ScriptableObject
    {
        public Conversation[] conversations;
    }
}
