// Stand-in for UnityEngine.Events.UnityEvent (Unity engine): a plain list of runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>Listeners are runtime only, so a copied event starts with none, as in Unity.</summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private List<UnityAction> listeners;

        public void AddListener(UnityAction call)
        {
            if (listeners == null) listeners = new List<UnityAction>();
            listeners.Add(call);
        }

        public void Invoke()
        {
            if (listeners == null) return;
            foreach (var call in listeners.ToArray()) call();
        }
    }
}
