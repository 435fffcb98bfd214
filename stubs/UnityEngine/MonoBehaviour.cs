// Stand-in for UnityEngine.MonoBehaviour, ScriptableObject and coroutines (Unity engine).
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Of MonoBehaviour's methods only StartCoroutine exists here; Unity's StopCoroutine,
    /// StopAllCoroutines and Invoke are absent.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }

    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            PlayerLoop.Call(so, "Awake");
            PlayerLoop.Call(so, "OnEnable");
            return so;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int steppedFrame;
        internal bool done;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
