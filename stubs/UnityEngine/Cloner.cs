// Stand-in for Unity's Instantiate (Unity engine): copies serialised fields, re-points references inside the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Assembly engine = typeof(Object).Assembly;
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, bool posed, Vector3 pos, Quaternion rot)
        {
            if (original is GameObject || original is Component)
            {
                GameObject src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                GameObject copy = CloneTree(src, map);
                copy.name = src.name + "(Clone)";
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                Transform t = copy.transform;
                if (parent != null)
                {
                    t.SetParentRaw(parent);
                    if (worldStays) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
                }
                else if (!posed) { t.localPosition = src.transform.position; t.localRotation = src.transform.rotation; }
                if (posed) { t.position = pos; t.rotation = rot; }
                foreach (object o in map.Values) if (o is MonoBehaviour b) PlayerLoop.behaviours.Add(b);
                if (copy.activeInHierarchy) PlayerLoop.Refresh(copy);
                return (Object)map[original];
            }
            Object clone;
            if (original is Material m) clone = new Material(m);
            else if (original is ScriptableObject) clone = ScriptableObject.CreateInstance(original.GetType());
            else clone = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
            if (!(original is Material)) CopyFields(original, clone, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform.GetType()) { layer = src.layer };
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = PlayerLoop.Create(c.GetType(), go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
                if (!child.destroyed) CloneTree(child.gameObject, map).transform.SetParentRaw(go.transform);
            return go;
        }

        static bool Serialised(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) return false;
            if (f.DeclaringType.Assembly == engine) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!Serialised(f)) continue;
                    object v = CopyValue(f.GetValue(src), map);
                    if (v != Skip) f.SetValue(dst, v);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map); if (e != Skip) na.SetValue(e, i); }
                return na;
            }
            // Dictionary contents are copied here, though Unity does not serialise dictionaries,
            // so its clones keep only their field initialisers.
            if (t.IsGenericType && (t.GetGenericTypeDefinition() == typeof(List<>) || t.GetGenericTypeDefinition() == typeof(Dictionary<,>)))
            {
                object n = Activator.CreateInstance(t);
                if (v is IDictionary d)
                    foreach (DictionaryEntry e in d) { object k = CopyValue(e.Key, map), x = CopyValue(e.Value, map); if (k != Skip && x != Skip) ((IDictionary)n)[k] = x; }
                else
                    foreach (object e in (IList)v) { object x = CopyValue(e, map); ((IList)n).Add(x == Skip ? null : x); }
                return n;
            }
            if (v is Delegate || !t.IsDefined(typeof(SerializableAttribute), false) || (t.Namespace ?? "").StartsWith("System")) return Skip;
            if (t.IsValueType && t.Assembly == engine) return v;
            object copy = !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
