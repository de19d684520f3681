// Stand-in for the game engine's player loop: scene loading, frame loop, object copying and destruction, plus the console host's control API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        public static float Step = 1f / 30f;
        public static bool LogToStderr = true;
        public static bool Building { get; internal set; }
        public static bool QuitRequested { get; internal set; }
        public static List<Exception> Errors { get; } = new List<Exception>();
        static SystemLanguage? language;
        public static SystemLanguage Language
        {
            get
            {
                if (language == null)
                {
                    var env = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                    language = !string.IsNullOrEmpty(env) && Enum.TryParse(env, true, out SystemLanguage l) ? l : SystemLanguage.English;
                }
                return language.Value;
            }
            set => language = value;
        }

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        public static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out var build)) throw new ArgumentException($"Scene {buildIndex} is not registered");
            Engine.pendingScene = -1;
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null) Engine.DestroyNow(go);
            Engine.destroyQueue.RemoveAll(d => !d.obj);
            Engine.activeScene = buildIndex;
            Building = true;
            try { build(); } finally { Building = false; }
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && go.transform.parentT == null) Engine.Refresh(go);
        }

        public static void Frame()
        {
            if (Engine.pendingScene >= 0) LoadScene(Engine.pendingScene);
            Engine.RunFrame();
            if (Engine.pendingScene >= 0) LoadScene(Engine.pendingScene);
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Step - 1e-4);
            for (int i = 0; i < n && !QuitRequested; i++) Frame();
        }

        public static void Reset()
        {
            foreach (var go in Engine.objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            Engine.objects.Clear(); Engine.behaviours.Clear(); Engine.invokes.Clear();
            Engine.coroutines.Clear(); Engine.destroyQueue.Clear();
            Engine.time = 0; Engine.pendingScene = -1; Engine.activeScene = 0;
            Time.time = Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1f;
            Input.ResetState();
            Camera.mainCache = null;
            PlayerPrefs.DropCache();
            QuitRequested = false; Building = false;
            Errors.Clear();
        }

        public static IEnumerable<GameObject> Objects
        {
            get { foreach (var go in Engine.objects.ToArray()) if (!go.destroyed) yield return go; }
        }

        public static GameObject Find(string name)
        {
            foreach (var go in Engine.objects)
                if (!go.destroyed && go.name == name && go.transform.root.gameObject.name != "Prefabs") return go;
            foreach (var go in Engine.objects)
                if (!go.destroyed && go.name == name) return go;
            return null;
        }

        public static void SetMouse(float x, float y, bool pressed) { Input.hostPos = new Vector3(x, y, 0); Input.hostPressed = pressed; }
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

        // A script exception from a call the host makes, printed and kept as the frame loop does.
        public static void Report(Exception ex) => Engine.Report(ex);

        public static void Click(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return;
            var ev = new EventSystems.PointerEventData(null) { position = Input.hostPos, pressPosition = Input.hostPos };
            var buttons = go.GetComponents<UI.Button>();
            var triggers = go.GetComponents<EventSystems.EventTrigger>();
            bool Live(Behaviour b) => b && b.enabled && b.gameObject.activeInHierarchy;
            // A finger tap: enter, down, up, click, then exit as the finger lifts.
            var steps = new[] { EventSystems.EventTriggerType.PointerEnter, EventSystems.EventTriggerType.PointerDown,
                EventSystems.EventTriggerType.PointerUp, EventSystems.EventTriggerType.PointerClick, EventSystems.EventTriggerType.PointerExit };
            foreach (var step in steps)
            {
                foreach (var b in buttons)
                {
                    if (!Live(b)) continue;
                    try
                    {
                        switch (step)
                        {
                            case EventSystems.EventTriggerType.PointerEnter: b.OnPointerEnter(ev); break;
                            case EventSystems.EventTriggerType.PointerDown: b.OnPointerDown(ev); break;
                            case EventSystems.EventTriggerType.PointerUp: b.OnPointerUp(ev); break;
                            case EventSystems.EventTriggerType.PointerClick: b.OnPointerClick(ev); break;
                            case EventSystems.EventTriggerType.PointerExit: b.OnPointerExit(ev); break;
                        }
                    }
                    catch (Exception ex) { Engine.Report(ex); }
                }
                foreach (var t in triggers) if (Live(t)) t.Execute(step, ev);
            }
        }
    }

    internal static class Engine
    {
        internal sealed class Msgs
        {
            public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        }
        internal sealed class InvokeEntry { public MonoBehaviour target; public string method; public double time; public long seq; }
        internal struct DestroyEntry { public Object obj; public double time; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<DestroyEntry> destroyQueue = new List<DestroyEntry>();
        internal static double time;
        internal static int pendingScene = -1, activeScene;
        static long seq;
        static readonly Dictionary<Type, Msgs> msgCache = new Dictionary<Type, Msgs>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        // ---- reflection helpers ----
        // Parameterless instance method by name, private ones too, walking base types.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var cand in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (cand.Name == name && cand.GetParameters().Length == 0 && !cand.ContainsGenericParameters) { m = cand; break; }
                if (m != null) break;
            }
            return methodCache[key] = m;
        }
        static Msgs MsgsOf(Type t)
        {
            if (msgCache.TryGetValue(t, out var m)) return m;
            m = new Msgs();
            if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Engine).Assembly)
            {
                MethodInfo F(string n) => FindMethod(t, n);
                m.Awake = F("Awake"); m.OnEnable = F("OnEnable"); m.Start = F("Start"); m.Update = F("Update");
                m.FixedUpdate = F("FixedUpdate"); m.LateUpdate = F("LateUpdate"); m.OnDisable = F("OnDisable");
                m.OnDestroy = F("OnDestroy"); m.OnApplicationQuit = F("OnApplicationQuit");
            }
            return msgCache[t] = m;
        }
        internal static object Call(Behaviour b, MethodInfo m)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException ?? ex); return null; }
        }
        internal static void Report(Exception ex)
        {
            EngineHost.Errors.Add(ex);
            Console.Error.WriteLine("Exception: " + ex);
        }

        // ---- lifecycle ----
        internal static void Attach(GameObject go, Component c)
        {
            c.go = go;
            go.components.Add(c);
            if (c is Behaviour b) behaviours.Add(b);
        }

        internal static void UpdateState(Behaviour b, bool active)
        {
            if (EngineHost.Building || b.destroyed) return;
            var m = MsgsOf(b.GetType());
            if (active && !b.awoken)
            {
                b.awoken = true;
                Call(b, m.Awake);
                active = !b.destroyed && b.go.activeInHierarchy;
            }
            bool on = active && b.enabledValue && !b.destroyed;
            if (on && !b.isOn) { b.isOn = true; Call(b, m.OnEnable); }
            else if (!on && b.isOn) { b.isOn = false; Call(b, m.OnDisable); }
            if (!active && b is MonoBehaviour mb) StopCoroutines(c => c.owner == mb);
        }

        internal static void Refresh(GameObject go)
        {
            if (EngineHost.Building || go.destroyed) return;
            foreach (var c in go.components.ToArray())
                if (c is Behaviour b && b.go == go) UpdateState(b, go.activeInHierarchy);
            foreach (var ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object o, double at) => destroyQueue.Add(new DestroyEntry { obj = o, time = at });

        static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var ch in go.transform.children) Subtree(ch.gameObject, list);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                Subtree(g, tree);
                foreach (var x in tree)
                    foreach (var c in x.components.ToArray())
                        if (c is Behaviour b && b.isOn) { b.isOn = false; Call(b, MsgsOf(b.GetType()).OnDisable); }
                foreach (var x in tree)
                    foreach (var c in x.components.ToArray())
                        if (c is Behaviour b && b.awoken && !b.destroyed) { b.awoken = false; Call(b, MsgsOf(b.GetType()).OnDestroy); }
                foreach (var x in tree)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) Kill(c);
                }
                g.transform.Link(null);
                objects.RemoveAll(x => x.destroyed);
                behaviours.RemoveAll(x => x.destroyed);
            }
            else if (o is Transform) { Debug.LogError("Can't destroy Transform component."); }
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.isOn) { b.isOn = false; Call(b, MsgsOf(b.GetType()).OnDisable); }
                    if (b.awoken) { b.awoken = false; Call(b, MsgsOf(b.GetType()).OnDestroy); }
                    behaviours.Remove(b);
                }
                c.go?.components.Remove(c);
                Kill(c);
            }
            else o.destroyed = true;
        }
        static void Kill(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                invokes.RemoveAll(i => i.target == mb);
                StopCoroutines(k => k.owner == mb);
            }
        }

        // ---- invokes and coroutines ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay)
        {
            if (FindMethod(mb.GetType(), name) == null)
            {
                Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{name} couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { target = mb, method = name, time = time + Math.Max(0f, delay), seq = seq++ });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner?.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (var c in coroutines) if (match(c)) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (c.stack.Count > 0 && !c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { Report(ex); c.done = true; return; }
                if (c.done) return;
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                c.resumeFrame = Time.frameCount + 1;
                c.resumeAt = 0; c.waitFor = null;
                switch (y)
                {
                    case WaitForSeconds w: c.resumeAt = (float)(time + w.seconds); return;
                    case Coroutine other: c.waitFor = other; return;
                    case IEnumerator nested: c.stack.Push(nested); continue;
                    // Any other yielded value only waits one frame here. Unity's
                    // WaitForEndOfFrame, by contrast, resumes within the same frame, at its end.
                    default: return;
                }
            }
            c.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner) { c.done = true; continue; }
                if (Time.frameCount < c.resumeFrame || time + 1e-6 < c.resumeAt || (c.waitFor != null && !c.waitFor.done)) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.time <= time + 1e-6);
            due.Sort((a, b) => a.time != b.time ? a.time.CompareTo(b.time) : a.seq.CompareTo(b.seq));
            foreach (var i in due)
            {
                if (!invokes.Remove(i) || !i.target) continue;
                Call(i.target, FindMethod(i.target.GetType(), i.method));
            }
        }

        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = destroyQueue.FindAll(d => d.time <= time + 1e-6);
                if (due.Count == 0) break;
                destroyQueue.RemoveAll(d => d.time <= time + 1e-6);
                foreach (var d in due) if (d.obj) DestroyNow(d.obj);
            }
        }

        internal static void RunFrame()
        {
            try
            {
                Input.BeginFrame();
                float dt = EngineHost.Step;
                Time.deltaTime = dt * Time.timeScale;
                time += Time.deltaTime;
                Time.time = (float)time;
                Time.frameCount++;
                var snap = behaviours.ToArray();
                foreach (var b in snap)
                    if (b.isOn && !b.started && !b.destroyed)
                    {
                        b.started = true;
                        if (Call(b, MsgsOf(b.GetType()).Start) is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, "Start");
                    }
                // FixedUpdate runs exactly once per frame here, with the same scaled Step, just
                // before Update. Unity instead calls it zero or more times per frame on its own
                // fixed timestep.
                foreach (var b in snap) if (b.isOn && b.started && !b.destroyed) Call(b, MsgsOf(b.GetType()).FixedUpdate);
                foreach (var b in snap) if (b.isOn && b.started && !b.destroyed) Call(b, MsgsOf(b.GetType()).Update);
                foreach (var b in snap) if (b.isOn && b.started && !b.destroyed) Call(b, MsgsOf(b.GetType()).LateUpdate);
                RunInvokes();
                // Coroutines resume here after LateUpdate and after due invokes. Unity resumes
                // coroutines that yielded null or a wait after Update and before LateUpdate.
                RunCoroutines();
                ProcessDestroys();
            }
            finally { Input.EndFrame(); }
        }

        internal static void ApplicationQuit()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.destroyed && b.awoken) Call(b, MsgsOf(b.GetType()).OnApplicationQuit);
        }

        // ---- Instantiate: deep copy of a hierarchy ----
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An asset that is neither a GameObject nor a component gets a shallow memberwise
                // clone. Its arrays, lists and nested objects stay shared with the original, while
                // Unity's Instantiate copies the serialized data.
                var copy = (Object)CloneMemberwise(original);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(srcGo, map, pairs);
            foreach (var (s, d) in pairs) CopyFields(s, d, map);
            root.name = srcGo.name + "(Clone)";
            var rt = root.transform;
            if (parent != null)
            {
                rt.Link(parent);
                if (worldStays) { rt.position = srcGo.transform.position; }
            }
            else rt.localPosition = srcGo.transform.position;
            if (position.HasValue) rt.position = position.Value;
            Refresh(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CloneMemberwise(object o) => memberwise.Invoke(o, null);

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.name);
            g.activeSelfValue = src.activeSelfValue;
            map[src] = g;
            Transform st = src.transform, dt = g.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localScale = st.localScale;
            ((RectTransform)dt).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(g, copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var ch in st.children)
            {
                var cg = CloneTree(ch.gameObject, map, pairs);
                cg.transform.Link(dt);
            }
            return g;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engineAsm = typeof(Engine).Assembly;

        // Fields copied by Instantiate: every field of engine-side component types, serialized fields of script types.
        static FieldInfo[] CopyableFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t.Assembly == engineAsm ? !f.IsInitOnly : Serialization.IsSerializedField(f)) list.Add(f);
                }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (var f in CopyableFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            if (src is Behaviour sb) ((Behaviour)dst).enabledValue = sb.enabledValue;
        }

        internal static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (depth > 10) return null;
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType)
            {
                var gd = t.GetGenericTypeDefinition();
                if (gd == typeof(List<>))
                {
                    var nl = (IList)Activator.CreateInstance(t);
                    foreach (var x in (IList)v) nl.Add(CopyValue(x, map, depth + 1));
                    return nl;
                }
                if (gd == typeof(Dictionary<,>) || gd == typeof(HashSet<>)) return Activator.CreateInstance(t, v);
            }
            if (v is Events.UnityEventBase ev) return ev.CloneFor(map);
            if (v is Delegate d) return Rebind(d, map);
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null)
            {
                var n = Activator.CreateInstance(t, true);
                foreach (var f in Serialization.SerializedFields(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }

        internal static Delegate Rebind(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var part in d.GetInvocationList())
            {
                var p = part;
                if (part.Target != null && map.TryGetValue(part.Target, out var nt))
                    p = Delegate.CreateDelegate(part.GetType(), nt, part.Method, false) ?? part;
                result = Delegate.Combine(result, p);
            }
            return result;
        }
    }
}
