// Stand-in for the Unity engine's player loop internals: scene lists, lifecycle messages, coroutines, deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Unity runs its player loop in native code; here the scene lives in these static lists, and
    /// Clear marks everything destroyed without sending OnDisable or OnDestroy.
    /// </summary>
    internal static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static GameObject creating;

        internal static void Clear()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); doomed.Clear();
        }

        internal static Component Create(Type type, GameObject go)
        {
            GameObject before = creating;
            creating = go;
            try { var c = (Component)Activator.CreateInstance(type, true); c.owner = go; return c; }
            finally { creating = before; }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { found = m; break; }
            methods[(type, name)] = found;
            return found;
        }

        /// Calls a message method if the target has one; an exception is printed and swallowed, as Unity does.
        internal static bool Call(Object target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (Exception e) { Report(e); }
            return true;
        }

        internal static void Report(Exception e) { Console.WriteLine("Error: " + e); }

        static List<MonoBehaviour> BehavioursIn(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.components) if (c is MonoBehaviour b && !b.destroyed) list.Add(b);
            foreach (Transform child in go.transform.children) BehavioursIn(child.gameObject, list);
            return list;
        }

        internal static void Refresh(GameObject go)
        {
            foreach (MonoBehaviour b in BehavioursIn(go, new List<MonoBehaviour>())) Refresh(b);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed) return;
            bool active = b.owner.activeInHierarchy;
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
                if (b.destroyed) return;
                active = b.owner.activeInHierarchy;
            }
            bool run = active && b.enabled;
            if (run && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!run && b.live) { b.live = false; Call(b, "OnDisable"); }
            if (!active) StopCoroutines(b, null, null);
        }

        internal static void RunStarts()
        {
            bool any;
            do
            {
                any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.destroyed && b.live && !b.started) { b.started = true; any = true; Call(b, "Start"); }
            } while (any);
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.destroyed && b.live && b.started) Call(b, message);
        }

        /// <summary>
        /// Unity logs an error and returns null when the object is inactive; here the error is
        /// logged and a Coroutine already marked done is returned, so the result is never null.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (owner.destroyed || !owner.owner.activeInHierarchy)
            {
                Debug.LogError("A coroutine cannot run on " + owner.name + ": its object is inactive or destroyed");
                co.done = true;
                return co;
            }
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.steppedFrame = Time.frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more || co.done) { co.done = true; coroutines.Remove(co); return; }
            co.wait = co.routine.Current;
        }

        internal static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
                // Only WaitForEndOfFrame is told apart: any other yielded value, such as a nested
                // Coroutine, resumes on the next frame's pass, where Unity would wait for that
                // coroutine to finish.
                bool atEnd = co.wait is WaitForEndOfFrame;
                if (atEnd != endOfFrame) continue;
                if (!endOfFrame && co.steppedFrame >= Time.frameCount) continue;
                Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Coroutine which, IEnumerator routine)
        {
            for (int i = coroutines.Count - 1; i >= 0; i--)
            {
                Coroutine co = coroutines[i];
                if (co.owner != (object)owner) continue;
                if ((which == null && routine == null) || co == which || co.routine == routine) { co.done = true; coroutines.RemoveAt(i); }
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null) return;
            doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyDue()
        {
            var due = doomed.FindAll(d => d.Value <= Time.time);
            doomed.RemoveAll(d => d.Value <= Time.time);
            foreach (var d in due) DestroyNow(d.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                List<MonoBehaviour> list = BehavioursIn(go, new List<MonoBehaviour>());
                foreach (MonoBehaviour b in list) if (b.live) { b.live = false; Call(b, "OnDisable"); }
                foreach (MonoBehaviour b in list) if (b.awoken) Call(b, "OnDestroy");
                go.transform.SetParentRaw(null);
                Bury(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable"); }
                    if (b.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                    StopCoroutines(b, null, null);
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                Call(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        static void Bury(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b) { behaviours.Remove(b); StopCoroutines(b, null, null); }
            }
            foreach (Transform child in go.transform.children) Bury(child.gameObject);
        }
    }
}
