// Stand-in of the Unity engine: the player loop (messages, coroutines, Invoke timers, deferred destroys, scene loads).
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static List<GameObject> gameObjects = new List<GameObject>();
        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Animator> animators = new List<Animator>(); // those with a controller
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeTimer> invokes = new List<InvokeTimer>();
        static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static List<AsyncOperation> sceneOps = new List<AsyncOperation>();
        static string pendingScene;
        static bool inFrame, pastEndOfFrame;

        class InvokeTimer
        {
            public MonoBehaviour mb;
            public string name;
            public double time;
        }

        // List.Remove would use Unity's equality, under which all destroyed objects are equal.
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static GameObject[] GameObjectsSnapshot() { return gameObjects.ToArray(); }

        // A prefab template (a value of Host.Prefabs) is an asset: not in the scene, no messages.
        internal static bool IsPrefabRoot(GameObject go)
        {
            foreach (GameObject p in Host.Prefabs.Values)
                if (ReferenceEquals(p, go)) return true;
            return false;
        }

        // ---- messages by name ----
        static Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            (Type, string, int) key = (type, name, paramCount);
            MethodInfo m;
            if (methodCache.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(AllInstance))
                    if (mi.Name == name && mi.GetParameters().Length == paramCount && !mi.ContainsGenericParameters) { m = mi; break; }
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }

        static object Invoke(MethodInfo m, MonoBehaviour mb, object[] args)
        {
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null ? null : Invoke(m, mb, null);
        }

        internal static bool SendMessageTo(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType
                                            : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Invoke(m, mb, new object[] { value });
                return true;
            }
            m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            Invoke(m, mb, null);
            return true;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = value != null ? FindMethod(mb.GetType(), name, 1) : null;
            if (m == null) m = FindMethod(mb.GetType(), name, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
            return Invoke(m, mb, m.GetParameters().Length == 1 ? new object[] { value } : null) as IEnumerator;
        }

        internal static void AddAnimator(Animator a) { if (!animators.Exists(x => ReferenceEquals(x, a))) animators.Add(a); }

        // ---- lifecycle ----
        internal static void Register(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) behaviours.Add(mb);
        }

        // Brings one component in line with its object's state: Awake once active, OnEnable/OnDisable
        // as (enabled && activeInHierarchy) changes, coroutines stopped while inactive.
        internal static void RefreshComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.destroyed) return;
            GameObject go = b.go;
            MonoBehaviour mb = b as MonoBehaviour;
            bool active = go.activeInHierarchy;
            if (active && mb != null && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
                if (b.destroyed) return;
                active = go.activeInHierarchy;
            }
            bool shouldLive = active && b.m_enabled;
            if (shouldLive && !b.live)
            {
                b.live = true;
                if (mb != null) Call(mb, "OnEnable");
            }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                if (mb != null) Call(mb, "OnDisable");
            }
            if (mb != null && !mb.destroyed && !go.activeInHierarchy) StopCoroutines(mb, null, null, null);
        }

        internal static void RefreshActivation(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (go.destroyed) return;
                RefreshComponent(c);
            }
            foreach (Transform t in go.transform.children.ToArray())
                RefreshActivation(t.gameObject);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.t + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
                DestroyComponent(c);
                return;
            }
            obj.destroyed = true;
        }

        static void CollectTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.children) CollectTree(t.gameObject, list);
        }

        static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.live && !b.destroyed)
                    {
                        b.live = false;
                        if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable");
                    }
                }
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                }
            Transform parent = root.transform.parent;
            if (parent != null) RemoveRef(parent.children, root.transform);
            root.transform.m_parent = null;
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) Forget(c);
                g.destroyed = true;
                RemoveRef(gameObjects, g);
            }
        }

        static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            MonoBehaviour mb = c as MonoBehaviour;
            if (b != null && b.live)
            {
                b.live = false;
                if (mb != null) Call(mb, "OnDisable");
            }
            if (mb != null && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
            if (c.destroyed) return;
            RemoveRef(c.go.components, c);
            Forget(c);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb == null) return;
            RemoveRef(behaviours, mb);
            StopCoroutines(mb, null, null, null);
            CancelInvoke(mb, null);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.owner = mb;
            co.routine = routine;
            co.methodName = methodName;
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (co.done) return;
            if (!more) { Finish(co); return; }
            SetWait(co, co.routine.Current);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            foreach (Coroutine w in co.waiters.ToArray())
                if (!w.done && w.wait == Coroutine.Wait.Child && ReferenceEquals(w.waitOn, co)) Step(w);
            co.waiters.Clear();
        }

        static void SetWait(Coroutine co, object y)
        {
            co.waitOn = null;
            co.frame = Time.frameCount + 1;
            if (y is WaitForSeconds)
            {
                co.wait = Coroutine.Wait.Seconds;
                co.until = Time.t + ((WaitForSeconds)y).seconds;
            }
            else if (y is WaitForEndOfFrame)
            {
                co.wait = Coroutine.Wait.EndOfFrame;
                co.frame = inFrame && !pastEndOfFrame ? Time.frameCount : Time.frameCount + 1;
            }
            else if (y is AsyncOperation)
            {
                co.wait = Coroutine.Wait.Async;
                co.waitOn = y;
            }
            else if (y is CustomYieldInstruction)
            {
                co.wait = Coroutine.Wait.Custom;
                co.waitOn = y;
            }
            else if (y is Coroutine || y is IEnumerator)
            {
                Coroutine child = y as Coroutine;
                if (child == null)
                {
                    child = new Coroutine();
                    child.owner = co.owner;
                    child.routine = (IEnumerator)y;
                    coroutines.Add(child);
                    Step(child);
                    if (co.done) return;
                }
                if (child.done) { co.wait = Coroutine.Wait.Frame; return; }
                co.wait = Coroutine.Wait.Child;
                co.waitOn = child;
                child.waiters.Add(co);
            }
            else
            {
                co.wait = Coroutine.Wait.Frame; // null and anything else: next frame
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || Time.frameCount < co.frame) continue;
                bool ready = false;
                if (endOfFrame) ready = co.wait == Coroutine.Wait.EndOfFrame;
                else
                {
                    switch (co.wait)
                    {
                        case Coroutine.Wait.Frame: ready = true; break;
                        case Coroutine.Wait.Seconds: ready = Time.t >= co.until - 1e-7; break;
                        case Coroutine.Wait.Async: ready = ((AsyncOperation)co.waitOn).isDone; break;
                        case Coroutine.Wait.Custom:
                            try { ready = !((CustomYieldInstruction)co.waitOn).keepWaiting; }
                            catch (Exception e) { Debug.LogException(e); ready = true; }
                            break;
                    }
                }
                if (ready) Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine, Coroutine handle, string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!ReferenceEquals(co.owner, mb)) continue;
                if (routine != null && !ReferenceEquals(co.routine, routine)) continue;
                if (handle != null && !ReferenceEquals(co, handle)) continue;
                if (methodName != null && co.methodName != methodName) continue;
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time)
        {
            InvokeTimer it = new InvokeTimer();
            it.mb = mb;
            it.name = name;
            it.time = Time.t + time;
            invokes.Add(it);
        }

        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.mb, mb) && (name == null || i.name == name));
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer it in invokes.ToArray())
            {
                if (!invokes.Contains(it)) continue;
                if (it.mb.destroyed) { invokes.Remove(it); continue; }
                if (Time.t < it.time - 1e-7) continue;
                invokes.Remove(it);
                MethodInfo m = FindMethod(it.mb.GetType(), it.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + it.mb.GetType().Name + "." + it.name + " couldn't be called.");
                else Invoke(m, it.mb, null);
            }
        }

        // ---- scenes ----
        internal static void RequestScene(string name) { pendingScene = name; }

        internal static AsyncOperation RequestSceneAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.sceneName = name;
            sceneOps.Add(op);
            return op;
        }

        internal static void LoadSceneNow(string name)
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (go.destroyed || go.transform.parent != null || go.dontDestroyOnLoad || IsPrefabRoot(go)) continue;
                DestroyGameObject(go);
            }
            Time.levelT = 0;
            Application.m_loadedLevelName = name;
            Action builder;
            if (Host.Scenes.TryGetValue(name, out builder))
            {
                // A scene is built by calling the Action registered under its name in Host.Scenes,
                // not read from a scene asset as in Unity. A null entry gives an empty scene, and
                // an exception from the builder is logged rather than thrown.
                try { if (builder != null) builder(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            else
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            }
        }

        // ---- the frame ----
        internal static void RunFrame()
        {
            inFrame = true;
            pastEndOfFrame = false;
            try
            {
                Time.Advance();
                foreach (AsyncOperation op in sceneOps)
                    if (op.m_progress < 0.9f) op.m_progress = Math.Min(0.9f, op.m_progress + 0.45f);

                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.destroyed || !mb.live || mb.started) continue;
                    mb.started = true;
                    IEnumerator e = Call(mb, "Start") as IEnumerator;
                    if (e != null && !mb.destroyed) StartCoroutine(mb, e, null);
                }

                int steps = 0;
                while (Time.fixedT + Time.fixedDeltaTime <= Time.t + 1e-7 && Time.fixedDeltaTime > 0f)
                {
                    Time.fixedT += Time.fixedDeltaTime;
                    // At most 20 FixedUpdate calls run in one frame. On the 21st step the fixed
                    // clock jumps to Time.t and the remaining steps are dropped, whereas Unity
                    // bounds this catch-up through Time.maximumDeltaTime.
                    if (++steps > 20) { Time.fixedT = Time.t; break; }
                    RunMessage("FixedUpdate");
                }

                RunMessage("Update");
                ResumeCoroutines(false);
                RunInvokes();
                animators.RemoveAll(a => a.destroyed);
                foreach (Animator a in animators.ToArray())
                    if (a.isActiveAndEnabled)
                    {
                        // As an animation event's exception is, logged.
                        try { a.Advance(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                RunMessage("LateUpdate");

                pastEndOfFrame = true;
                ResumeCoroutines(true);

                foreach (KeyValuePair<Object, double> d in destroys.ToArray())
                {
                    if (d.Value > Time.t + 1e-7) continue;
                    destroys.Remove(d);
                    if (!d.Key.destroyed) DestroyNow(d.Key);
                }
                destroys.RemoveAll(d => d.Key.destroyed);

                if (pendingScene != null)
                {
                    string s = pendingScene;
                    pendingScene = null;
                    LoadSceneNow(s);
                }
                foreach (AsyncOperation op in sceneOps.ToArray())
                {
                    if (op.m_progress < 0.9f || !op.allowSceneActivation) continue;
                    sceneOps.Remove(op);
                    LoadSceneNow(op.sceneName);
                    op.m_progress = 1f;
                    op.m_isDone = true;
                    break;
                }
            }
            finally
            {
                Input.ClearFrame();
                inFrame = false;
            }
        }

        // As in Unity, a behaviour enabled while the message goes round gets it from the next frame.
        static void RunMessage(string name)
        {
            foreach (MonoBehaviour mb in behaviours.Where(b => b.live && b.started).ToArray())
            {
                if (mb.destroyed || !mb.live) continue;
                MethodInfo m = FindMethod(mb.GetType(), name, 0);
                if (m != null) Invoke(m, mb, null);
            }
        }
    }
}
