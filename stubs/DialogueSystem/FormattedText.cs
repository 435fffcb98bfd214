// Stand-in for PixelCrushers.DialogueSystem.FormattedText (Dialogue System): entry text with its [var=name] tags filled in.
namespace PixelCrushers.DialogueSystem
{
    public class FormattedText
    {
        public string text;
    }
}
