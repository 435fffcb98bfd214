// Stand-in for Sirenix.OdinInspector.ReadOnlyAttribute (Odin Inspector): an editor hint, no effect here.
using System;

namespace Sirenix.OdinInspector
{
    public class ReadOnlyAttribute : Attribute
    {
    }
}
