// Stand-in of the Unity engine: UnityEngine.Object (Unity's null rule, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        internal bool destroyed;
        string m_name = "";

        public string name
        {
            get { Component c = this as Component; return c != null && !ReferenceEquals(c.go, null) ? c.go.name : m_name; }
            set { Component c = this as Component; if (c != null && !ReferenceEquals(c.go, null)) c.go.name = value; else m_name = value ?? ""; }
        }

        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return instanceId; }
        /// <summary>
        /// For a component, m_name stays empty because the name setter writes to its GameObject, so
        /// this prints only the type in brackets. Unity prints the GameObject's name there.
        /// </summary>
        public override string ToString() { return IsNull(this) ? "null" : m_name + " (" + GetType().FullName + ")"; }

        // Shallow copy for non-GameObject assets (Material, Texture2D, ...).
        internal virtual Object CloneObject()
        {
            Object o = (Object)MemberwiseClone();
            o.instanceId = ++nextId;
            o.destroyed = false;
            return o;
        }

        // ---- Instantiate ----
        public static Object Instantiate(Object original)
        {
            return Copier.Instantiate(original, null, false, Vector3.zero, Quaternion.identity, false);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Copier.Instantiate(original, null, false, position, rotation, true);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            return Copier.Instantiate(original, parent, false, position, rotation, true);
        }
        public static Object Instantiate(Object original, Transform parent)
        {
            return Copier.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity, false);
        }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return Copier.Instantiate(original, parent, instantiateInWorldSpace, Vector3.zero, Quaternion.identity, false);
        }
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation, parent);
        }
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Instantiate((Object)original, parent);
        }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)original, parent, worldPositionStays);
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            // This stub only sets a flag here, unlike Unity, which moves the object into its
            // DontDestroyOnLoad scene at once.
            go.dontDestroyOnLoad = true;
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type, true);
            return all.Length > 0 ? all[0] : null;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T), false);
            T[] res = new T[all.Length];
            for (int i = 0; i < all.Length; i++) res[i] = (T)all[i];
            return res;
        }

        static Object[] FindObjectsOfType(Type type, bool firstOnly)
        {
            List<Object> res = new List<Object>();
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { res.Add(go); if (firstOnly) break; continue; }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        res.Add(c);
                        if (firstOnly) break;
                    }
                }
                if (firstOnly && res.Count > 0) break;
            }
            // An array of the asked type, as Unity gives, so callers may cast it (e.g. to GameObject[]).
            Object[] typed = (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), res.Count);
            res.CopyTo(typed);
            return typed;
        }
    }
}
