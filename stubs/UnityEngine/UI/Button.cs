// Stand-in for UnityEngine.UI.Button (Unity UI): interactable flag and an onClick event the host invokes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();

        /// <summary>Keyboard focus; there is no keyboard navigation headless, so nothing changes.</summary>
        public void Select()
        {
        }
    }
}
