// Part of the plain stand-in for the Unity engine: the object lifecycle, frame loop, messages, invokes, Instantiate and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // The script methods of one MonoBehaviour type, found by name like Unity does (any access, base classes too).
    internal sealed class ScriptInfo
    {
        internal sealed class Handler { public MethodInfo zero, one; public Type type; }
        static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();
        readonly Type type;
        readonly Dictionary<string, Handler> methods = new Dictionary<string, Handler>();
        internal readonly MethodInfo Awake, Main, Start, Update, FixedUpdate, LateUpdate, OnGUI, OnEnable, OnDisable, OnDestroy;

        internal static ScriptInfo Get(Type t)
        {
            if (!cache.TryGetValue(t, out var info)) cache[t] = info = new ScriptInfo(t);
            return info;
        }
        ScriptInfo(Type t)
        {
            type = t;
            Awake = NoArg("Awake"); Main = NoArg("Main"); Start = NoArg("Start");
            Update = NoArg("Update"); FixedUpdate = NoArg("FixedUpdate"); LateUpdate = NoArg("LateUpdate"); OnGUI = NoArg("OnGUI");
            OnEnable = NoArg("OnEnable"); OnDisable = NoArg("OnDisable"); OnDestroy = NoArg("OnDestroy");
        }
        internal MethodInfo NoArg(string name) { return Find(name)?.zero; }
        // The most derived method of that name without parameters and the one with one parameter; null if none.
        internal Handler Find(string name)
        {
            if (methods.TryGetValue(name, out var h)) return h;
            h = new Handler();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 && h.zero == null) h.zero = m;
                    else if (ps.Length == 1 && h.one == null) { h.one = m; h.type = ps[0].ParameterType; }
                }
            return methods[name] = h.zero == null && h.one == null ? null : h;
        }
    }

    internal static class Engine
    {
        sealed class InvokeEntry { public MonoBehaviour mb; public string name; public double time; public float rate; public bool cancelled; }

        internal static int frame, AssetDepth;
        static int buildDepth;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static string pendingLoad;
        static bool dirty;

        // ---- errors ----
        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
        static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try { m.Invoke(mb, args.Length == 0 ? null : args); }
            catch (Exception e) { LogException(e); }
        }
        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { LogException(e); }
        }
        static Action MakeAction(MonoBehaviour mb, MethodInfo m)
        {
            if (m == null) return null;
            if (m.ReturnType == typeof(void)) return (Action)m.CreateDelegate(typeof(Action), mb);
            return () => m.Invoke(mb, null);
        }

        // ---- lifecycle ----
        internal static void Register(GameObject go) { if (!go.isAsset) objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            var go = c.m_go;
            if (go.isAsset) return;
            if (c is Rigidbody rb) bodies.Add(rb);
            if (!(c is MonoBehaviour mb)) return;
            var info = mb.info = ScriptInfo.Get(mb.GetType());
            mb.cbUpdate = MakeAction(mb, info.Update);
            mb.cbFixedUpdate = MakeAction(mb, info.FixedUpdate);
            mb.cbLateUpdate = MakeAction(mb, info.LateUpdate);
            mb.cbOnGUI = MakeAction(mb, info.OnGUI);
            behaviours.Add(mb);
            if (buildDepth > 0) pendingWake.Add(mb);
            else if (go.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken || mb.destroyed) return;
            mb.awoken = true;
            Call(mb, mb.info.Awake);
            // A parameterless method named Main is called right after Awake. Unity sends no such
            // message.
            Call(mb, mb.info.Main);
            if (mb.m_enabled && !mb.onEnabled && !mb.destroyed && mb.m_go.activeInHierarchy)
            {
                mb.onEnabled = true;
                Call(mb, mb.info.OnEnable);
            }
        }
        static void SetOn(MonoBehaviour mb, bool on)
        {
            if (on)
            {
                if (!mb.awoken) { if (buildDepth > 0) pendingWake.Add(mb); else Wake(mb); }
                else if (mb.m_enabled && !mb.onEnabled) { mb.onEnabled = true; Call(mb, mb.info.OnEnable); }
            }
            else if (mb.onEnabled) { mb.onEnabled = false; Call(mb, mb.info.OnDisable); }
        }

        internal static void BeginBuild() { buildDepth++; }
        internal static void EndBuild()
        {
            if (--buildDepth > 0) return;
            while (pendingWake.Count > 0)
            {
                var list = pendingWake.ToArray();
                pendingWake.Clear();
                foreach (var mb in list)
                    if (!mb.destroyed && !mb.awoken && mb.m_go.activeInHierarchy) Wake(mb);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.awoken || mb.m_go.isAsset || !mb.m_go.activeInHierarchy) return;
            SetOn(mb, mb.m_enabled);
        }
        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.isAsset || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != was) Walk(go, now);
        }
        static void Walk(GameObject go, bool on)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) SetOn(mb, on);
            foreach (var child in go.m_transform.children.ToArray())
                if (child.m_go.m_active) Walk(child.m_go, on);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (Object.IsNull(obj)) return;
            var go = obj as GameObject ?? (obj as Component)?.m_go;
            if (go != null && go.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            pendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.m_time + Math.Max(0f, t)));
        }
        static void ProcessDestroys()
        {
            if (pendingDestroy.Count == 0) return;
            var due = pendingDestroy.Where(p => p.Value <= Time.m_time).ToList();
            pendingDestroy.RemoveAll(p => p.Value <= Time.m_time);
            foreach (var p in due) DestroyNow(p.Key);
        }
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go) DestroyObject(go, true);
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c) { DestroyComponent(c); c.m_go.components.Remove(c); }
            else o.destroyed = true;
        }
        static void DestroyObject(GameObject go, bool detach)
        {
            if (go.destroyed) return;
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            foreach (var child in go.m_transform.children.ToArray()) DestroyObject(child.m_go, false);
            go.destroyed = true;
            go.m_transform.destroyed = true;
            if (detach && go.m_transform.m_parent != null) go.m_transform.m_parent.children.Remove(go.m_transform);
            dirty = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken && !mb.m_go.isAsset)
                {
                    SetOn(mb, false);
                    Call(mb, mb.info.OnDestroy);
                }
                CancelInvoke(mb, null);
            }
            c.destroyed = true;
            dirty = true;
        }
        static void Compact()
        {
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(e => e.cancelled || e.mb.destroyed);
        }
        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.m_go;
            if (go != null) go.m_transform.root.m_go.dontDestroy = true;
        }

        // ---- messages ----
        internal static void Send(GameObject go, string name, object value, SendMessageOptions options, int mode)
        {
            if (Object.IsNull(go)) return;
            bool found = false;
            if (mode == 0) found = SendTo(go, name, value);
            else if (mode == 1) for (var t = go.m_transform; t != null; t = t.m_parent) found |= SendTo(t.m_go, name, value);
            else found = Broadcast(go, name, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError((mode == 0 ? "SendMessage " : mode == 1 ? "SendMessageUpwards " : "BroadcastMessage ") + name + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string name, object value)
        {
            bool found = SendTo(go, name, value);
            foreach (var child in go.m_transform.children.ToArray()) found |= Broadcast(child.m_go, name, value);
            return found;
        }
        // Messages reach every MonoBehaviour (enabled or not) of an active object.
        internal static bool SendTo(GameObject go, string name, object value)
        {
            if (go.isAsset || go.destroyed || !go.activeInHierarchy) return false;
            bool found = false;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.info != null) found |= Deliver(mb, name, value);
            return found;
        }
        static bool Deliver(MonoBehaviour mb, string name, object value)
        {
            var h = mb.info.Find(name);
            if (h == null) return false;
            if (value != null && h.one != null && h.type.IsInstanceOfType(value)) Call(mb, h.one, value);
            else if (h.zero != null) Call(mb, h.zero);
            else if (value == null && !h.type.IsValueType) Call(mb, h.one, new object[] { null });
            else Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the value " +
                (value == null ? "null" : "of type " + value.GetType().Name) + " does not fit the parameter type " + h.type.Name);
            return true;
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
        {
            invokes.Add(new InvokeEntry { mb = mb, name = name, time = Time.m_time + delay, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var e in invokes)
                if (ReferenceEquals(e.mb, mb) && (name == null || e.name == name)) e.cancelled = true;
            invokes.RemoveAll(e => e.cancelled);
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return invokes.Exists(e => !e.cancelled && ReferenceEquals(e.mb, mb) && e.name == name);
        }
        // Like Unity, invokes keep running while the behaviour is disabled or its object inactive.
        static void RunInvokes()
        {
            if (invokes.Count == 0) return;
            double now = Time.m_time;
            var due = invokes.Where(e => e.time <= now).OrderBy(e => e.time).ToList();
            foreach (var e in due)
            {
                if (e.cancelled) continue;
                if (e.mb.destroyed) { e.cancelled = true; continue; }
                if (e.rate > 0) { while (e.time <= now) e.time += e.rate; }
                else e.cancelled = true;
                var m = e.mb.info.NoArg(e.name);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.mb.GetType().Name + "." + e.name + " couldn't be called.");
                else Call(e.mb, m);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        // ---- the frame ----
        static bool Ready(MonoBehaviour mb) { return !mb.destroyed && mb.awoken && mb.m_enabled && mb.m_go.activeInHierarchy; }

        // Start runs before a script's first frame and before any contact reaches it
        internal static void RunStarts()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && Ready(mb)) { mb.started = true; Call(mb, mb.info.Start); }
        }

        internal static void Step()
        {
            frame++;
            // Each frame advances game time by Host.FrameTime times timeScale. Unity uses the
            // measured time of the last frame instead.
            float dt = Host.FrameTime * Time.timeScale;
            Time.m_time += dt;
            Time.m_deltaTime = dt;

            RunStarts();
            if (dt > 0)
            {
                // FixedUpdate runs exactly once per frame with the frame's own step, and not at
                // all while paused. Unity runs it on a fixed timestep, which can mean zero, one or
                // several calls in a frame.
                foreach (var mb in behaviours.ToArray())
                    if (mb.cbFixedUpdate != null && mb.started && Ready(mb)) Safe(mb.cbFixedUpdate);
                foreach (var rb in bodies.ToArray())
                    if (!rb.destroyed && rb.m_go.activeInHierarchy) rb.Move(dt);
            }
            foreach (var mb in behaviours.ToArray())
                if (mb.cbUpdate != null && mb.started && Ready(mb)) Safe(mb.cbUpdate);
            RunInvokes();
            foreach (var mb in behaviours.ToArray())
                if (mb.cbLateUpdate != null && mb.started && Ready(mb)) Safe(mb.cbLateUpdate);

            Gui.BeginPass();
            // OnGUI is called once per frame here. Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            foreach (var mb in behaviours.ToArray())
                if (mb.cbOnGUI != null && mb.started && Ready(mb)) { GUI.ResetState(); Safe(mb.cbOnGUI); }
            Gui.EndPass();

            ProcessDestroys();
            Compact();
            if (pendingLoad != null) ProcessLoad();
        }

        // ---- scenes ----
        internal static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }
        internal static void RequestLoad(string name)
        {
            if (name == null || !scenes.ContainsKey(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLoad = name;
        }
        internal static void ProcessLoad()
        {
            string name = pendingLoad;
            pendingLoad = null;
            if (name == null) return;
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.m_transform.m_parent == null && !go.dontDestroy) DestroyObject(go, false);
            Compact();
            pendingDestroy.RemoveAll(p => p.Key.destroyed);
            Application.loadedLevelName = name;
            Time.m_levelLoadTime = Time.m_time;
            BeginBuild();
            try { scenes[name](); }
            catch (Exception e) { LogException(e); }
            finally { EndBuild(); }
            // The index passed to OnLevelWasLoaded is the scene's position in registration order.
            // In Unity it is the scene's index in the build settings.
            object index = sceneOrder.IndexOf(name);
            foreach (var mb in behaviours.ToArray())
                if (!mb.destroyed && mb.info.Find("OnLevelWasLoaded") != null) SendOne(mb, "OnLevelWasLoaded", index);
            Host.RaiseLevelLoaded(name);
        }
        static void SendOne(MonoBehaviour mb, string name, object value)
        {
            if (mb.m_go.activeInHierarchy) Deliver(mb, name, value);
        }

        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); bodies.Clear(); pendingWake.Clear(); pendingDestroy.Clear(); invokes.Clear();
            pendingLoad = null; buildDepth = 0; AssetDepth = 0; frame = 0; dirty = false;
            Application.loadedLevelName = "";
        }

        // ---- finding ----
        internal static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name[0] == '/';
            string path = name.Trim('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash), rest = slash < 0 ? null : path.Substring(slash + 1);
            foreach (var go in objects)
            {
                if (go.destroyed || go.name != first || (rooted && go.m_transform.m_parent != null)) continue;
                var t = rest == null ? go.m_transform : go.m_transform.Find(rest);
                if (t != null && t.m_go.activeInHierarchy) return t.m_go;
            }
            return null;
        }
        internal static GameObject[] FindWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var go in objects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
            return list.ToArray();
        }
        internal static Object[] FindObjectsOfType(Type type, bool firstOnly)
        {
            var list = new ArrayList();
            if (type != null)
                foreach (var go in objects)
                {
                    if (go.destroyed || !go.activeInHierarchy) continue;
                    if (type.IsInstanceOfType(go)) list.Add(go);
                    else foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
                    if (firstOnly && list.Count > 0) break;
                }
            var arr = (Object[])Array.CreateInstance(type != null && typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), list.Count);
            list.CopyTo(arr);
            return arr;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        static int assemblyCount;
        // A class name as a string: the game's global types first, then UnityEngine's.
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (typeCache.TryGetValue(name, out var t) && t != null) return t;
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (t == null && assemblies.Length == assemblyCount && typeCache.ContainsKey(name)) return null;
            if (assemblies.Length != assemblyCount) { typeCache.Clear(); assemblyCount = assemblies.Length; }
            var own = typeof(Object).Assembly;
            foreach (var a in assemblies)
            {
                if (a == own || a.IsDynamic) continue;
                var n = a.GetName().Name;
                if (n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard") continue;
                var found = a.GetType(name, false);
                if (found != null && typeof(Component).IsAssignableFrom(found)) { t = found; break; }
            }
            if (t == null) t = own.GetType("UnityEngine." + name, false);
            if (t != null && !typeof(Component).IsAssignableFrom(t)) t = null;
            return typeCache[name] = t;
        }

        // ---- Instantiate ----
        internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var src = original as GameObject ?? ((Component)original).m_go;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Object result;
            BeginBuild();
            try
            {
                var root = CloneTree(src, null, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        try { ((Component)pair.Value).CopyFrom(c, map); }
                        catch (Exception e) { LogException(e); }
                    }
                if (place) { root.m_transform.position = position; root.m_transform.rotation = rotation; }
                result = map[original];
            }
            finally { EndBuild(); }
            return result;
        }
        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, isStatic = src.isStatic };
            go.m_active = src.m_active;
            var t = go.m_transform; var st = src.m_transform;
            map[src] = go; map[st] = t;
            t.m_localPosition = st.m_localPosition; t.m_localRotation = st.m_localRotation; t.m_localScale = st.m_localScale;
            if (parent != null) { t.m_parent = parent; parent.children.Add(t); }
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component nc;
                try { nc = (Component)Activator.CreateInstance(c.GetType(), true); }
                catch (Exception e) { LogException(e); continue; }
                go.Attach(nc);
                map[c] = nc;
                ComponentAdded(nc);
            }
            foreach (var child in st.children.ToArray())
                if (!child.destroyed) CloneTree(child.m_go, t, map);
            return go;
        }

        // The fields Unity would serialize (scripts), or every field (built-in components), copied with references re-pointed.
        static readonly Dictionary<(Type, bool), FieldInfo[]> fieldCache = new Dictionary<(Type, bool), FieldInfo[]>();
        static FieldInfo[] Fields(Type type, bool serializedOnly)
        {
            if (fieldCache.TryGetValue((type, serializedOnly), out var fs)) return fs;
            var list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            Type stop = !serializedOnly ? typeof(Component) : typeof(Component).IsAssignableFrom(type) ? typeof(MonoBehaviour) : typeof(object);
            for (var t = type; t != null && t != stop; t = t.BaseType)
                foreach (var f in t.GetFields(flags))
                    if (!serializedOnly || ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && Serializable(f.FieldType)))
                        list.Add(f);
            return fieldCache[(type, serializedOnly)] = list.ToArray();
        }
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
        }
        static bool Element(Type e)
        {
            return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && Serializable(e);
        }
        // As after Unity's deserialization, serialized fields hold "", empty arrays and lists, and new plain serializable objects instead of null.
        internal static void FillDefaults(object o, int depth)
        {
            foreach (var f in Fields(o.GetType(), true))
            {
                var t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || f.GetValue(o) != null) continue;
                object v;
                if (t == typeof(string)) v = "";
                else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType) v = Activator.CreateInstance(t);
                else if (depth < 7) { v = New(t); FillDefaults(v, depth + 1); }
                else continue;
                f.SetValue(o, v);
            }
        }
        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
        internal static void CopyFields(object dst, object src, Dictionary<Object, Object> map, bool serializedOnly)
        {
            foreach (var f in Fields(src.GetType(), serializedOnly))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, 0));
        }
        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var et = t.GetElementType();
                if (et.IsValueType || et == typeof(string)) return a.Clone();
                var n = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CloneValue(a.GetValue(i), map, depth), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) n.Add(CloneValue(x, map, depth));
                return n;
            }
            if (depth >= 7 || !Serializable(t)) return v;
            object copy = New(t);
            foreach (var f in Fields(t, true)) f.SetValue(copy, CloneValue(f.GetValue(v), map, depth + 1));
            return copy;
        }
    }
}
