// Stand-in for Sirenix.OdinInspector.ButtonSizes (Odin Inspector): the button size the code names.
namespace Sirenix.OdinInspector
{
    public enum ButtonSizes
    {
        Small
    }
}
