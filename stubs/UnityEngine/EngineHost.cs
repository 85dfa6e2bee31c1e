// Stand-in for the Unity engine (UnityEngine): the frame loop, life cycle and copying, driven by EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float FrameTime = 0.02f;
        public static bool QuitRequested;

        public static void Reset()
        {
            foreach (GameObject g in Engine.objects)
            {
                g.destroyed = true;
                g.comps.ForEach(c => c.destroyed = true);
            }
            Engine.objects.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.doomed.Clear();
            Time.t = Time.rt = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            SceneManager.Reset();
            Screen.width = 1280;
            Screen.height = 720;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Input.Reset();
            PlayerPrefs.Reload();
            QuitRequested = false;
        }

        public static void RunFrame() => Engine.Frame();

        public static void RunSeconds(float s)
        {
            for (int n = (int)Math.Ceiling(s / FrameTime - 1e-4); n > 0; n--)
                Engine.Frame();
        }

        /// <summary>
        /// Finds by a path from a scene root; the second and later sibling of one name read NAME#2, NAME#3, ...
        /// </summary>
        public static GameObject Find(string path)
        {
            GameObject found = null;
            IEnumerable<GameObject> level = Roots();
            foreach (string part in path.Trim('/').Split('/'))
            {
                found = Named(level).FirstOrDefault(n => n.name == part).go;
                if (found is null) return null;
                level = found.transform.kids.Select(k => k.gameObject);
            }
            return found;
        }

        public static bool Tap(string path)
        {
            GameObject g = Find(path);
            Button b = g?.GetComponent<Button>();
            if (b is null || !g.activeInHierarchy || !b.enabled || !b.interactable) return false;
            Engine.Run(b.onClick.Invoke);
            return true;
        }

        /// <summary>
        /// Every active text as "PATH: text" and every button that a tap answers as "PATH [tap]".
        /// </summary>
        public static IEnumerable<string> ActiveTextsAndButtons()
        {
            var list = new List<string>();
            foreach (var (g, name) in Named(Roots()))
                Walk(g, name, list);
            return list;
        }

        static void Walk(GameObject g, string path, List<string> list)
        {
            if (!g.activeSelf) return;
            foreach (Text t in g.comps.OfType<Text>())
                if (t.enabled) list.Add(path + ": " + t.text);
            Button b = g.GetComponent<Button>();
            if (!(b is null) && b.enabled && b.interactable) list.Add(path + " [tap]");
            foreach (var (k, name) in Named(g.transform.kids.Select(k => k.gameObject)))
                Walk(k, path + "/" + name, list);
        }

        static GameObject[] Roots() => Engine.objects.Where(g => g.transform.parentT is null).ToArray();

        static IEnumerable<(GameObject go, string name)> Named(IEnumerable<GameObject> siblings)
        {
            var seen = new Dictionary<string, int>();
            foreach (GameObject g in siblings.ToArray())
            {
                int n = seen[g.name] = seen.TryGetValue(g.name, out int before) ? before + 1 : 1;
                yield return (g, n > 1 ? g.name + "#" + n : g.name);
            }
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> doomed = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> hooks = new Dictionary<(Type, string), MethodInfo>();
        const double Eps = 1e-5;
        const BindingFlags All = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Each frame lasts exactly FrameTime seconds, scaled by timeScale for game time, and runs
        /// FixedUpdate and the rigidbody step once, or not at all while timeScale is 0. Unity
        /// instead measures each frame's real length and runs FixedUpdate on its own fixed step,
        /// zero or more times a frame.
        /// </summary>
        internal static void Frame()
        {
            Time.frameCount++;
            Time.t += EngineHost.FrameTime * Time.timeScale;
            Time.rt += EngineHost.FrameTime;
            Starts();
            if (Time.timeScale > 0)
            {
                Each(b => b.fixedUpdate);
                foreach (GameObject g in objects.ToArray())
                    foreach (Component c in g.comps)
                        if (c is Rigidbody r && !g.destroyed && g.activeInHierarchy) r.Step(Time.deltaTime);
                Starts();
            }
            Each(b => b.update);
            Resume(false);
            Each(b => b.lateUpdate);
            Resume(true);
            for (var due = Due(); due.Count > 0; due = Due())
                due.ForEach(d => DestroyNow(d.obj));
            if (SceneManager.pending.HasValue)
            {
                foreach (GameObject g in objects.ToArray())
                    if (g.transform.parentT is null && !g.keep) DestroyNow(g);
                Run(SceneManager.Loaded);
            }
        }

        static List<(Object obj, double time)> Due()
        {
            var due = doomed.FindAll(d => d.time <= Time.t + Eps);
            doomed.RemoveAll(d => d.time <= Time.t + Eps);
            return due;
        }

        static void Starts()
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started || !b.awoken || !b.on || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, null);
            }
        }

        static void Each(Func<MonoBehaviour, Action> pick)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                Action a = pick(b);
                if (a != null && b.started && b.on && !b.destroyed && b.gameObject.activeInHierarchy) Run(a);
            }
        }

        internal static void Run(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        internal static MethodInfo Hook(Type type, string name)
        {
            if (!hooks.TryGetValue((type, name), out MethodInfo m))
                hooks[(type, name)] = m = Methods(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
            return m;
        }

        static IEnumerable<MethodInfo> Methods(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(All))
                    if (m.Name == name) yield return m;
        }

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            var ms = Methods(type, name).ToList();
            return ms.FirstOrDefault(m => m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0)
                ?? ms.FirstOrDefault(m => m.GetParameters().Length == 1 && value == null && !m.GetParameters()[0].ParameterType.IsValueType);
        }

        static object Call(MonoBehaviour b, string name)
        {
            MethodInfo m = Hook(b.GetType(), name);
            object r = null;
            if (m != null) Run(() => r = m.Invoke(b, null));
            return r;
        }

        static Action Del(MonoBehaviour b, string name)
        {
            MethodInfo m = Hook(b.GetType(), name);
            return m == null || m.ReturnType != typeof(void) ? null : (Action)m.CreateDelegate(typeof(Action), b);
        }

        static void Awaken(MonoBehaviour b)
        {
            b.awoken = true;
            b.update = Del(b, "Update");
            b.fixedUpdate = Del(b, "FixedUpdate");
            b.lateUpdate = Del(b, "LateUpdate");
            Call(b, "Awake");
            if (b.on && !b.destroyed && b.gameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (b.enableCalled) return;
            b.enableCalled = true;
            Call(b, "OnEnable");
        }

        internal static void Disable(MonoBehaviour b)
        {
            if (!b.enableCalled) return;
            b.enableCalled = false;
            Call(b, "OnDisable");
        }

        internal static List<GameObject> Tree(GameObject g, List<GameObject> list = null)
        {
            list = list ?? new List<GameObject>();
            list.Add(g);
            foreach (Transform k in g.transform.kids)
                Tree(k.gameObject, list);
            return list;
        }

        static void Activated(GameObject g)
        {
            foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed || !g.activeInHierarchy) continue;
                if (!b.awoken) Awaken(b);
                else if (b.on) Enable(b);
            }
        }

        static void Deactivated(GameObject g)
        {
            foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToArray())
                Disable(b);
            StopCoroutines(c => ReferenceEquals(c.owner.gameObject, g));
        }

        internal static void ChangeActive(GameObject go, Action change)
        {
            List<GameObject> tree = Tree(go);
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (tree[i].destroyed || now == before[i]) continue;
                if (now) Activated(tree[i]);
                else Deactivated(tree[i]);
            }
        }

        internal static Component Add(GameObject go, Type type)
        {
            bool rect = type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI" || type == typeof(Canvas);
            if (rect && !(go.transform is RectTransform)) MakeRect(go);
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                if (go.activeInHierarchy) Awaken(b);
            }
            return c;
        }

        static void MakeRect(GameObject go)
        {
            Transform old = go.transform;
            var r = new RectTransform { gameObject = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.parentT = old.parentT;
            if (!(r.parentT is null)) r.parentT.kids[r.parentT.kids.IndexOf(old)] = r;
            r.kids.AddRange(old.kids);
            r.kids.ForEach(k => k.parentT = r);
            go.comps[0] = r;
            old.destroyed = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null)) doomed.Add((obj, t > 0 ? Time.t + t : double.MinValue));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                var bs = tree.SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
                bs.ForEach(Disable);
                bs.Where(b => b.awoken).ToList().ForEach(b => Call(b, "OnDestroy"));
                go.transform.Link(null);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.comps.ForEach(c => c.destroyed = true);
                }
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity refuses it with
                // an error message.
                if (c is Transform) return;
                if (c is MonoBehaviour b)
                {
                    Disable(b);
                    if (b.awoken) Call(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.comps.Remove(c);
            }
            obj.destroyed = true;
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            StopCoroutines(co => co.owner.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e, string method)
        {
            if (!b.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, method = method };
            c.stack.Push(e);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.FindAll(match))
                c.done = true;
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator e = c.stack.Peek();
                bool more = false;
                try { more = e.MoveNext(); }
                catch (Exception x)
                {
                    Debug.LogException(x);
                    c.done = true;
                }
                if (c.done) break;
                if (!more)
                {
                    c.stack.Pop();
                    continue;
                }
                object cur = e.Current;
                if (cur is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.wait = cur;
                c.frame = Time.frameCount;
                if (cur is WaitForSeconds w) c.until = Time.t + w.seconds;
                return;
            }
            coroutines.Remove(c);
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                // A yielded value resumes like null, after Update on a later frame, unless it is a
                // WaitForSeconds, a WaitForEndOfFrame, a nested enumerator or a Coroutine. Unity
                // instead waits on such values by their kind, for example until the fixed step for
                // WaitForFixedUpdate.
                bool ready = c.wait is WaitForEndOfFrame ? endOfFrame
                    : !endOfFrame && Time.frameCount > c.frame && (c.wait is WaitForSeconds ? Time.t + Eps >= c.until : !(c.wait is Coroutine o) || o.done);
                if (ready) Step(c);
            }
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                Object o = original.Copy();
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = src.name + "(Clone)";
            Transform t = copy.transform;
            if (!(parent is null))
            {
                t.Link(parent);
                if (worldPositionStays)
                {
                    t.position = src.transform.position;
                    t.rotation = src.transform.rotation;
                }
            }
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            foreach (GameObject g in Tree(copy))
                if (!g.destroyed && g.activeInHierarchy) Activated(g);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
        {
            Transform st = s.transform;
            var d = new GameObject(s.name, st is RectTransform ? new RectTransform() : new Transform()) { tag = s.tag, layer = s.layer, active = s.active };
            Transform dt = d.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            objects.Add(d);
            map[s] = d;
            map[st] = dt;
            foreach (Component c in s.comps.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                d.Attach(n);
                map[c] = n;
                if (n is MonoBehaviour b) behaviours.Add(b);
            }
            foreach (Transform k in st.kids)
                CopyTree(k.gameObject, map).transform.Link(dt);
            return d;
        }

        /// <summary>
        /// Every instance field declared below the engine base classes is copied, private and
        /// non-serialized ones too. Objects other than engine objects, arrays, Lists and
        /// UnityEvents are shared with the original by reference. Unity's Instantiate copies only
        /// serialized fields and leaves the rest as the new object's own initialisers set them.
        /// </summary>
        static void CopyFields(object s, object d, Dictionary<object, object> map)
        {
            for (Type t = s.GetType(); t != typeof(Transform) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(d, Remap(f.GetValue(s), map));
            if (s is Behaviour b) ((Behaviour)d).on = b.on;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case Object o:
                    return map.TryGetValue(o, out object m) ? m : o;
                case Events.UnityEvent e:
                    // A prefab's persistent calls to its own parts are kept, pointed at the copy's parts.
                    var ev = (Events.UnityEvent)Activator.CreateInstance(e.GetType());
                    // A call whose target is outside the copied tree, or is not an engine object,
                    // is dropped. Unity keeps a persistent call to an outside object aimed at that
                    // same object.
                    foreach (Events.UnityAction call in e.calls)
                        if (call.Target is Object target && map.TryGetValue(target, out object part))
                            ev.AddListener((Events.UnityAction)Delegate.CreateDelegate(typeof(Events.UnityAction), part, call.Method));
                    return ev;
                case Array a when a.Rank == 1:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Remap(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(Remap(x, map));
                    return nl;
                default:
                    return v;
            }
        }
    }
}
