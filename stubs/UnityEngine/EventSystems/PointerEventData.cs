// Stand-in for UnityEngine.EventSystems.PointerEventData (Unity engine): an empty pointer event; nothing reads it.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }
}
