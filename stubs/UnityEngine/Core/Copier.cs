// Stand-in of the Unity engine: Instantiate's copy of a GameObject hierarchy, with references into the copy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Copier
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3 pos, Quaternion rot, bool setPose)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp == null)
            {
                Object o = original.CloneObject();
                o.name = original.name + "(Clone)";
                return o;
            }
            if (srcGo == null) srcGo = srcComp.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(new RefEq());
            GameObject copy = CopyTree(srcGo, map);
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, kv.Key.GetType());
            copy.name = srcGo.name + "(Clone)";

            Transform ct = copy.transform, st = srcGo.transform;
            if (setPose)
            {
                if (parent != null) ct.SetParentCore(parent, false);
                ct.position = pos;
                ct.rotation = rot;
            }
            else if (parent == null || worldSpace)
            {
                // the copy starts at the original's world pose
                ct.localPosition = st.position;
                ct.localRotation = st.rotation;
                ct.localScale = st.lossyScale;
                if (parent != null) ct.SetParentCore(parent, true);
            }
            else ct.SetParentCore(parent, false);
            Engine.RefreshActivation(copy);
            return srcComp == null ? (Object)copy : map[srcComp];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            RectTransform st = src.rectTransform;
            RectTransform t = new RectTransform();
            GameObject g = new GameObject(t, src.name);
            g.m_activeSelf = src.m_activeSelf;
            g.tag = src.tag;
            map[src] = g;
            map[st] = t;
            foreach (Component c in src.components)
            {
                if (c.destroyed || c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = nc;
                g.AttachCopy(nc);
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.m_parent = t;
                t.children.Add(cg.transform);
            }
            return g;
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        // Unity's rule for scripts: public fields that are not [NonSerialized], and [SerializeField] ones.
        // Engine stand-in types: all their fields (their state lives in private fields).
        static bool Serialized(FieldInfo f, bool engineType)
        {
            if (f.IsStatic || f.IsInitOnly && !engineType || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (engineType) return true;
            if (typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type type)
        {
            CopyFields(src, dst, map, type, 0);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, Type type, int depth)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                    || t == typeof(Transform) || t == typeof(RectTransform)) continue;
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!Serialized(f, engine)) continue;
                    object v = f.GetValue(src);
                    bool ok;
                    object nv = CopyValue(v, f.FieldType, map, depth, engine, out ok);
                    if (ok) f.SetValue(dst, nv);
                }
            }
            if (src is Behaviour && type == src.GetType()) ((Behaviour)dst).m_enabled = ((Behaviour)src).m_enabled;
            if (src is Transform)
            {
                Transform s = (Transform)src, d = (Transform)dst;
                d.m_localPosition = s.m_localPosition;
                d.m_localRotation = s.m_localRotation;
                d.m_localScale = s.m_localScale;
                RectTransform rs = src as RectTransform, rd = dst as RectTransform;
                rd.anchoredPosition3D = rs.anchoredPosition3D;
                rd.anchorMin = rs.anchorMin;
                rd.anchorMax = rs.anchorMax;
                rd.pivot = rs.pivot;
                rd.sizeDelta = rs.sizeDelta;
            }
        }

        // ok=false: leave the copy's own (initialised) value, as Unity does for what it does not serialise.
        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, bool engine, out bool ok)
        {
            ok = true;
            // A null array or List field stays null on the copy, unlike Unity, whose serialisation
            // gives a script's null array or list field an empty one.
            if (v == null) return null;
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || v is decimal) return v;
            Object uo = v as Object;
            if (uo != null)
            {
                Object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : v;
            }
            if (vt.IsValueType) return v;
            if (depth > 7) { ok = engine; return v; }
            // Arrays and Lists are copied element by element here even when their elements are
            // themselves arrays or Lists, unlike Unity, which does not serialise such nested
            // collections and so leaves them out of the copy.
            if (vt.IsArray)
            {
                Array a = (Array)v;
                Type et = vt.GetElementType();
                // A multi-dimensional array is shallow-cloned onto the copy, unlike Unity, which
                // does not serialise such arrays and leaves the copy's own value.
                if (a.Rank != 1) return a.Clone();
                Array na = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    bool eok;
                    object e = CopyValue(a.GetValue(i), et, map, depth + 1, engine, out eok);
                    na.SetValue(eok ? e : null, i);
                }
                return na;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList nl = (IList)Activator.CreateInstance(vt);
                Type et = vt.GetGenericArguments()[0];
                foreach (object e in l)
                {
                    bool eok;
                    object ne = CopyValue(e, et, map, depth + 1, engine, out eok);
                    nl.Add(eok ? ne : null);
                }
                return nl;
            }
            Delegate d = v as Delegate;
            if (d != null)
            {
                // a listener set on a prefab's button calls the copy's own component
                Object target = d.Target as Object, mapped;
                return target != null && map.TryGetValue(target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : v;
            }
            bool serializable = vt.IsDefined(typeof(SerializableAttribute), false) && vt.Namespace != "System" && !vt.Namespace.StartsWithOrdinal("System.");
            if (serializable || IsEngineType(vt))
            {
                object nv;
                try { nv = Activator.CreateInstance(vt, true); }
                catch (Exception) { ok = engine; return v; }
                CopyFields(v, nv, map, vt, depth + 1);
                return nv;
            }
            ok = engine; // other classes: engine types share them, scripts do not serialise them
            return v;
        }

        static bool StartsWithOrdinal(this string s, string p) { return s != null && s.StartsWith(p, StringComparison.Ordinal); }

        class RefEq : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
            public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
        }
    }
}
