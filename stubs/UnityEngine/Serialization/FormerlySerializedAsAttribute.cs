// Stand-in for UnityEngine.Serialization (Unity engine): only named in a using, so the namespace holds one empty attribute.
using System;

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}
