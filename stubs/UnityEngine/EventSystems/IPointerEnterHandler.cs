// Stand-in for UnityEngine.EventSystems.IPointerEnterHandler (Unity engine): the pointer-enter callback.
namespace UnityEngine.EventSystems
{
    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }
}
