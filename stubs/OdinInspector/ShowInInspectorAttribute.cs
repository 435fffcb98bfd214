// Stand-in for Sirenix.OdinInspector.ShowInInspectorAttribute (Odin Inspector): an editor hint, no effect here.
using System;

namespace Sirenix.OdinInspector
{
    public class ShowInInspectorAttribute : Attribute
    {
    }
}
