// Stand-in of the Unity engine: GameObject (components, activation, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool dontDestroyOnLoad;
        RectTransform m_transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every GameObject here is given a RectTransform, unlike Unity, where a new GameObject
            // gets a plain Transform.
            m_transform = new RectTransform();
            m_transform.AttachTo(this);
            this.components.Add(m_transform);
            Engine.gameObjects.Add(this);
            if (components != null)
                foreach (Type t in components) AddComponent(t);
        }

        // Used by Instantiate: the copy's transform is made by the copier.
        internal GameObject(RectTransform copiedTransform, string name)
        {
            this.name = name;
            m_transform = copiedTransform;
            m_transform.AttachTo(this);
            components.Add(m_transform);
            Engine.gameObjects.Add(this);
        }

        public Transform transform { get { return m_transform; } }
        internal RectTransform rectTransform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !m_activeSelf) return false;
                Transform p = m_transform.parent;
                if (p != null) return p.gameObject.activeInHierarchy;
                return !Engine.IsPrefabRoot(this);
            }
        }

        // activeInHierarchy that also holds inside a prefab template (for GetComponent(s)InChildren)
        internal bool activeInTree
        {
            get
            {
                if (destroyed || !m_activeSelf) return false;
                Transform p = m_transform.parent;
                return p == null || p.gameObject.activeInTree;
            }
        }

        public void SetActive(bool value)
        {
            if (destroyed || m_activeSelf == value) return;
            m_activeSelf = value;
            Engine.RefreshActivation(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (destroyed) return null;
            if (typeof(Transform).IsAssignableFrom(type)) return GetComponent(type);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.AttachTo(this);
            components.Add(c);
            Engine.Register(c);
            Engine.RefreshComponent(c);
            return c;
        }

        // Used by Instantiate for copied components (lifecycle runs after the whole copy exists).
        internal void AttachCopy(Component c)
        {
            c.AttachTo(this);
            components.Add(c);
            Engine.Register(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInTree) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in m_transform.children.ToArray())
            {
                c = child.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> res = new List<Component>();
            CollectInChildren(type, includeInactive, res);
            return res.ToArray();
        }
        void CollectInChildren(Type type, bool includeInactive, List<Component> res)
        {
            if (!includeInactive && !activeInTree) return;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) res.Add(c);
            foreach (Transform child in m_transform.children.ToArray())
                child.gameObject.CollectInChildren(type, includeInactive, res);
        }

        static T[] Cast<T>(Component[] cs)
        {
            T[] res = new T[cs.Length];
            for (int i = 0; i < cs.Length; i++) res[i] = (T)(object)cs[i];
            return res;
        }

        // ---- messages ----
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (Engine.SendMessageTo(mb, methodName, value)) found = true;
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- static find ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.GameObjectsSnapshot())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == parts[i];
                }
                if (ok && rooted && t.parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
    }
}
