// Stand-in for PixelCrushers.DialogueSystem.Response (Dialogue System): a player choice and the entry it leads to.
namespace PixelCrushers.DialogueSystem
{
    public class Response
    {
        public FormattedText formattedText;
        public DialogueEntry destinationEntry;
    }
}
