// Stand-in for Sirenix.OdinInspector.ButtonAttribute (Odin Inspector): an editor button hint, no effect here.
using System;

namespace Sirenix.OdinInspector
{
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size)
        {
        }
    }
}
