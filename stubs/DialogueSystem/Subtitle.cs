// Stand-in for PixelCrushers.DialogueSystem.Subtitle (Dialogue System): the NPC line being shown.
namespace PixelCrushers.DialogueSystem
{
    public class Subtitle
    {
        public FormattedText formattedText;

        /// <summary>The database holds no portraits, so there is none.</summary>
        public UnityEngine.Texture2D GetSpeakerPortrait()
        {
            return null;
        }
    }
}
