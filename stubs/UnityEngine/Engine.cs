// Stand-in for Unity's player loop, scene loading, prefab copies and messages (the Unity engine is not here).
// Host is the stand-in's own face to the host program (example/) and the tests: Unity has no such class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static bool Running { get; internal set; } = true;

        public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

        /// <summary>Runs build with waking held back; what it made and did not register as an asset wakes after.</summary>
        public static void Build(Action build)
        {
            Engine.building++;
            try { build(); }
            finally { Engine.building--; }
            Engine.RefreshAll();
        }

        public static void LoadFirstScene(string name)
        {
            Engine.LoadSceneNow(name);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                foreach (Type t in a.GetReferencedAssemblies().Any(r => r.Name == "UnityEngine") ? a.GetTypes() : new Type[0])
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                            Engine.Invoke(() => m.Invoke(null, null));
        }

        public static void Frame() { Engine.Frame(); }

        public static void Wait(float seconds)
        {
            for (float t = 0; t < seconds - 0.0001f && Running; t += Time.deltaTime) Frame();
        }

        public static GameObject Find(string name) { return GameObject.Find(name); }

        public static IEnumerable<GameObject> Objects()
        {
            return Engine.Roots().SelectMany(Engine.Tree);
        }

        public static void Click(GameObject go)
        {
            Camera cam = Camera.main;
            Input.mousePosition = cam != null ? cam.WorldToScreenPoint(go.transform.position)
                : new Vector3(Screen.width / 2, Screen.height / 2, 0);
            Input.SetMouseButton(0, true);
            EventSystems.EventSystem.pointerOverUI = true;
            Engine.RunStarts();
            UI.Button button = go.GetComponent<UI.Button>();
            if (button != null && button.interactable && button.isActiveAndEnabled)
                Engine.Invoke(() => button.onClick.Invoke());
            var data = new EventSystems.PointerEventData(EventSystems.EventSystem.current) { pointerPress = go };
            foreach (var handler in go.GetComponents<EventSystems.IPointerClickHandler>())
                Engine.Invoke(() => handler.OnPointerClick(data));
            Frame();
            Input.SetMouseButton(0, false);
            Frame();
            EventSystems.EventSystem.pointerOverUI = false;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal bool done;
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int building;
        internal static string pendingScene;
        static float fixedTime;

        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToList())
                foreach (GameObject d in Tree(c.gameObject)) yield return d;
        }

        /// <summary>The scene's root objects (assets aside), in the order they were made.</summary>
        internal static List<GameObject> Roots()
        {
            return all.Where(g => g.transform.parent == null && !g.isAsset).ToList();
        }

        internal static List<GameObject> Live()
        {
            return Roots().SelectMany(Tree).Where(g => g.activeInHierarchy).ToList();
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static void Invoke(Action call)
        {
            try { call(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                string at = (e.StackTrace ?? "").Split('\n').FirstOrDefault()?.Trim();
                Debug.LogError(e.GetType().Name + ": " + e.Message + " " + at);
            }
        }

        internal static bool Send(Component c, string name, object arg = null)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
            Invoke(() =>
            {
                object result = m.Invoke(c, args);
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            });
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object arg)
        {
            bool received = false;
            foreach (Component c in go.components.ToList())
                if (!(c is Behaviour b) || b.enabled) received |= Send(c, name, arg);
            if (!received) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        static void Broadcast(string name)
        {
            foreach (Component c in Live().SelectMany(g => g.components).ToList())
                if (c.go.activeInHierarchy && !c.destroyed && (!(c is Behaviour b) || b.enabled) && Method(c.GetType(), name) != null)
                    Send(c, name);
        }

        internal static void BroadcastAll(string name)
        {
            foreach (Component c in Live().SelectMany(g => g.components).ToList()) Send(c, name);
        }

        // ---- waking ----

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.enabledCalled && c.go.activeInHierarchy && !c.destroyed)
            {
                c.enabledCalled = true;
                Send(c, "OnEnable");
            }
        }

        /// <summary>Brings each object of the subtree in line with its active state: Awake/OnEnable or OnDisable.</summary>
        internal static void Refresh(GameObject root)
        {
            if (building > 0 || root == null || root.isAsset) return;
            foreach (GameObject g in Tree(root).ToList())
            {
                bool now = g.activeInHierarchy;
                if (now)
                {
                    g.live = true;
                    foreach (Component c in g.components.ToList())
                    {
                        if (!g.activeInHierarchy) break;
                        if (c is Behaviour b && !b.enabled && c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
                        else if (!c.destroyed) Wake(c);
                    }
                }
                else if (g.live)
                {
                    g.live = false;
                    foreach (Component c in g.components.ToList())
                        if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
                }
            }
        }

        internal static void RefreshAll()
        {
            foreach (GameObject g in Roots()) Refresh(g);
        }

        // ---- destroying ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.activeFlag = false;
                Refresh(go);
                foreach (GameObject g in Tree(go).ToList())
                {
                    foreach (Component c in g.components.ToList())
                    {
                        if (c.awoken) Send(c, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    all.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable"); }
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.done = true;
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more = false;
                Invoke(() => more = top.MoveNext());
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
                else co.resumeAt = Time.time + Time.deltaTime / 2;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        // ---- copies ----

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>();
            building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
            }
            finally { building--; }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, true) { tag = source.tag, activeFlag = source.activeFlag };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(n);
                map[c] = n;
                if (n is Transform t) copy.transform = t;
            }
            all.Add(copy);
            foreach (Transform child in source.transform.children)
            {
                GameObject c = CloneTree(child.gameObject, map);
                c.transform.parentTransform = copy.transform;
                copy.transform.children.Add(c.transform);
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    // Fields of a script's own plain class types are copied by reference here, so
                    // the original and the copy share one instance, whereas Unity serializes a
                    // [Serializable] class field and gives the copy its own instance.
                    if (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        internal static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is Events.UnityEventBase e) return e.Remap(map);
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>A listener whose target (or closure) points into a copied hierarchy is pointed at the copy.</summary>
        internal static Delegate Remap(Delegate d, Dictionary<object, object> map)
        {
            object target = d.Target;
            if (target == null) return d;
            if (target is Object) target = Remap(target, map);
            else if (target.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
                target = RemapClosure(target, map);
            return ReferenceEquals(target, d.Target) ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method);
        }

        static object RemapClosure(object closure, Dictionary<object, object> map)
        {
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(closure, null);
            bool changed = false;
            foreach (FieldInfo f in closure.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                object v = f.GetValue(closure), n = v;
                if (v is Object) n = Remap(v, map);
                else if (v != null && v.GetType().IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute))) n = RemapClosure(v, map);
                if (!ReferenceEquals(v, n)) { f.SetValue(copy, n); changed = true; }
            }
            return changed ? copy : closure;
        }

        // ---- scenes and frames ----

        internal static void LoadSceneNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject g in Roots().Where(g => !g.keep)) DestroyNow(g);
            Host.Build(build);
        }

        /// <summary>Start, once, for each enabled behaviour that has not had it yet, those that a Start enables included.</summary>
        internal static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (Component c in Live().SelectMany(g => g.components).ToList())
                    if (c is Behaviour b && b.enabled && !c.started && c.go.activeInHierarchy && !c.destroyed)
                    {
                        c.started = any = true;
                        Send(c, "Start");
                    }
            }
        }

        internal static void Frame()
        {
            Input.NewFrame();
            Time.time += Time.deltaTime;
            fixedTime += Time.deltaTime;
            RunStarts();
            while (fixedTime >= Time.fixedDeltaTime - 0.00001f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
            }
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (Time.time >= co.resumeAt - 0.00001f) Step(co);
            }
            Broadcast("LateUpdate");
            foreach (var pair in destroyQueue.ToList())
                if (pair.Value <= Time.time + 0.00001f)
                {
                    destroyQueue.Remove(pair);
                    DestroyNow(pair.Key);
                }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadSceneNow(name);
            }
        }
    }
}
