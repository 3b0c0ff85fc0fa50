// Stand-in for the Unity engine (UnityEngine): the player loop, which a start program drives, and the scene table.
//   Engine.AddScene(name, build)   adds a scene (its build index is the order of adding); build creates its root objects.
//   Engine.Tick(deltaTime)         runs one frame: a pending scene load, Start, Update, coroutines, LateUpdate,
//                                  then the objects destroyed during the frame.
//   Engine.quit                    set by Application.Quit: the start ends its loop.
//   Engine.Prefab(gameObject)      makes an object a prefab (an asset, never active), for Instantiate.
//   Engine.Reset()                 forgets every object, scene, coroutine and the clock (for tests).
// When a scene loads, the objects not kept by DontDestroyOnLoad are destroyed, the build runs, and each empty
// serialized field of the new components is filled as a scene file would: a Component or GameObject field with a
// new child object named after the field (or with the component of that project type that already stands in the
// scene; a field named ...prefab... gets a prefab), arrays and lists with their null elements so filled, other
// assets with a blank placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_routines = new List<Coroutine>();
        static readonly List<Object> s_doomed = new List<Object>();
        static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<Type, Object> s_assets = new Dictionary<Type, Object>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, bool), FieldInfo[]> s_fields = new Dictionary<(Type, bool), FieldInfo[]>();
        static readonly MethodInfo s_clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static int s_suspend, s_handle, s_pendingIndex = -1;
        static AsyncOperation s_pendingOp;
        internal static Scene s_active;

        public static bool quit;
        public static TextWriter log = Console.Error;
        public static IReadOnlyList<GameObject> objects => s_objects;

        public static void AddScene(string name, Action build) => s_scenes.Add(new KeyValuePair<string, Action>(name, build));

        // Makes an object a prefab: an asset outside the scenes, never active, kept across loads; Instantiate
        // copies it into the scene.
        public static GameObject Prefab(GameObject go)
        {
            bool was = go.activeInHierarchy;
            go.m_asset = go.m_keep = true;
            if (was) Activate(go, false);
            return go;
        }

        public static void Reset()
        {
            foreach (var g in s_objects) { g.m_dead = true; foreach (var c in g.m_comps) c.m_dead = true; }
            s_objects.Clear(); s_behaviours.Clear(); s_routines.Clear(); s_doomed.Clear(); s_scenes.Clear(); s_assets.Clear();
            s_pendingIndex = -1; s_pendingOp = null; s_active = default; quit = false;
            Time.frameCount = 0; Time.time = Time.deltaTime = 0;
            SceneManager.Clear();
        }

        public static void Tick(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            if (s_pendingIndex >= 0) LoadNow();
            foreach (var b in s_behaviours.ToArray())
                if (!b.m_started && b.m_awake && b.isActiveAndEnabled)
                {
                    b.m_started = true;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
            // Only Start, Update and LateUpdate are sent each frame. FixedUpdate, which Unity's
            // player loop also calls, is never sent here.
            Pass("Update");
            foreach (var c in s_routines.ToArray()) if (!c.m_done && Ready(c)) Step(c);
            s_routines.RemoveAll(c => c.m_done);
            Pass("LateUpdate");
            Flush();
        }

        static void Pass(string message)
        {
            foreach (var b in s_behaviours.ToArray()) if (b.m_started && b.isActiveAndEnabled) Send(b, message);
        }

        // Calls a message as Unity does: found by name on the runtime type or the nearest base, private ones too.
        internal static object Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!s_messages.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, Members, null, Type.EmptyTypes, null);
                s_messages[key] = m;
            }
            try { return m?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.m_awake) { b.m_awake = true; Send(b, "Awake"); }
            if (b.isActiveAndEnabled) Send(b, "OnEnable");
        }

        // An object became active (on) or inactive in the hierarchy: its and its children's messages.
        internal static void Activate(GameObject go, bool on)
        {
            if (s_suspend > 0) return;
            foreach (var c in go.m_comps.ToArray())
            {
                if (!(c is MonoBehaviour b) || !b) continue;
                if (on) { if (!go.activeInHierarchy) return; Wake(b); }
                else { if (b.m_awake && b.m_enabled) Send(b, "OnDisable"); StopCoroutines(b); }
            }
            foreach (var t in go.transform.m_children.ToArray()) if (t.m_go.m_active) Activate(t.m_go, on);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour m && m.m_awake && s_suspend == 0 && m.m_go.activeInHierarchy) Send(m, m.m_enabled ? "OnEnable" : "OnDisable");
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = go;
            go.m_comps.Add(c);
            if (c is MonoBehaviour b)
            {
                s_behaviours.Add(b);
                if (s_suspend == 0 && go.activeInHierarchy) Wake(b);
            }
            return c;
        }

        // ---- destruction (deferred to the end of the frame, as in Unity)

        internal static void Destroy(Object o) { if (o && !s_doomed.Contains(o)) s_doomed.Add(o); }

        static void Flush()
        {
            while (s_doomed.Count > 0) { var o = s_doomed[0]; s_doomed.RemoveAt(0); Kill(o); }
        }

        static void Kill(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Activate(go, false);
                KillTree(go);
                go.transform.m_parent?.m_children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here. Unity refuses it too, but logs
                // an error saying to destroy the game object instead.
                if (c is Transform) return;
                if (c is MonoBehaviour b && b.m_awake && b.isActiveAndEnabled) Send(b, "OnDisable");
                Die(c);
                c.m_go.m_comps.Remove(c);
            }
            else o.m_dead = true;
        }

        static void KillTree(GameObject go)
        {
            foreach (var c in go.m_comps.ToArray()) Die(c);
            foreach (var t in go.transform.m_children.ToArray()) KillTree(t.m_go);
            go.m_dead = true;
            s_objects.Remove(go);
        }

        static void Die(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.m_awake) Send(b, "OnDestroy");
                StopCoroutines(b);
                s_behaviours.Remove(b);
            }
            c.m_dead = true;
        }

        internal static void Keep(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.m_go;
            // Any object, even a child, marks its whole root as kept here. Unity applies
            // DontDestroyOnLoad only to root objects or components on them, and for a child it
            // only warns.
            if (go != null) go.transform.root.m_go.m_keep = true;
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!b.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_routine = routine, m_owner = b };
            s_routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (var c in s_routines) if (c.m_owner == b) c.m_done = true;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.m_routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.m_done = true; return; }
            var w = c.m_wait = c.m_routine.Current;
            c.m_frame = Time.frameCount;
            if (w is WaitForSeconds s) c.m_until = Time.time + s.m_Seconds;
            else if (w is IEnumerator nested) c.m_wait = StartCoroutine(c.m_owner, nested);
        }

        // A yield of null (or anything else) waits one frame; the others wait for what they name.
        static bool Ready(Coroutine c) => c.m_wait switch
        {
            Coroutine k => k.m_done,
            WaitForSeconds _ => Time.time + 1e-5f >= c.m_until,
            CustomYieldInstruction y => !y.keepWaiting,
            AsyncOperation a => a.isDone,
            _ => Time.frameCount > c.m_frame,
        };

        // ---- scenes

        internal static int SceneIndex(string name) => s_scenes.FindIndex(s => s.Key == name);

        internal static AsyncOperation Load(int index, object name)
        {
            if (index < 0 || index >= s_scenes.Count)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the scene table.");
                return null;
            }
            s_pendingIndex = index;
            return s_pendingOp = new AsyncOperation();
        }

        static void LoadNow()
        {
            int index = s_pendingIndex;
            var op = s_pendingOp;
            s_pendingIndex = -1;
            foreach (var go in s_objects.ToArray()) if (go.transform.m_parent == null && !go.m_keep && go) Kill(go);
            Flush();
            var before = new HashSet<GameObject>(s_objects);
            s_active = new Scene(s_scenes[index].Key, ++s_handle);
            s_suspend++;
            try
            {
                s_scenes[index].Value();
                var listed = s_behaviours.ToArray();
                foreach (var b in listed) if (!before.Contains(b.m_go)) Fill(b, b.transform, listed, 0);
            }
            finally { s_suspend--; }
            foreach (var go in s_objects.ToArray())
                if (!before.Contains(go) && go.transform.m_parent == null && go.activeInHierarchy) Activate(go, true);
            op.m_done = true;
            SceneManager.Loaded(s_active);
        }

        // The serialized fields of a type: public or [SerializeField], not static, readonly, [NonSerialized], a
        // delegate, an interface or a generic other than List<T>. Own: stop at the engine's own classes.
        static FieldInfo[] Fields(Type type, bool own)
        {
            if (s_fields.TryGetValue((type, own), out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object) && !(own && t.Assembly == typeof(Object).Assembly); t = t.BaseType)
                foreach (var f in t.GetFields(Members))
                {
                    var ft = f.FieldType;
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        && !typeof(Delegate).IsAssignableFrom(ft) && !ft.IsInterface && (!ft.IsGenericType || IsList(ft)))
                        list.Add(f);
                }
            return s_fields[(type, own)] = list.ToArray();
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsSerializableClass(Type t) => t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false);

        static void Fill(object owner, Transform at, MonoBehaviour[] listed, int depth)
        {
            if (depth > 6) return;
            foreach (var f in Fields(owner.GetType(), true))
            {
                if (f.IsDefined(typeof(HideInInspector))) continue;
                var t = f.FieldType;
                var v = f.GetValue(owner);
                if (t.IsArray || IsList(t))
                {
                    var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                    var list = (IList)(v ?? (t.IsArray ? Array.CreateInstance(et, 0) : Activator.CreateInstance(t)));
                    if (typeof(Object).IsAssignableFrom(et))
                        for (int i = 0; i < list.Count; i++)
                            if (!(list[i] as Object)) list[i] = Make(et, f.Name + "[" + i + "]", at, listed, depth);
                    f.SetValue(owner, list);
                }
                else if (v == null || v is Object u && !u) f.SetValue(owner, Make(t, f.Name, at, listed, depth));
            }
        }

        static object Make(Type t, string name, Transform at, MonoBehaviour[] listed, int depth)
        {
            if (t == typeof(string)) return "";
            if (t == typeof(GameObject)) return Child(name, at);
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                if (t.Assembly != typeof(Object).Assembly)
                    foreach (var b in listed) if (t.IsInstanceOfType(b) && b) return b;
                var go = Child(name, at);
                var c = go.AddComponent(t);
                foreach (var k in go.m_comps.ToArray()) if (k.GetType().Assembly != typeof(Object).Assembly) Fill(k, go.transform, listed, depth + 1);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                if (!s_assets.TryGetValue(t, out var a) || !a) s_assets[t] = a = (Object)Activator.CreateInstance(t, true);
                return a;
            }
            if (IsSerializableClass(t) && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var o = Activator.CreateInstance(t);
                Fill(o, at, listed, depth + 1);
                return o;
            }
            return null;
        }

        static GameObject Child(string name, Transform at)
        {
            var g = new GameObject(name);
            g.transform.SetParent(at, false);
            return name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 ? Prefab(g) : g;
        }

        // ---- Instantiate: a copy of the object, its children and components; references inside the copy re-pointed.

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.m_go;
            // An asset that is neither a game object nor a component becomes a shallow copy here.
            // It keeps the same name and shares its lists and other reference fields with the
            // original. Unity copies its serialized fields and appends "(Clone)" to the copy's
            // name.
            if (src == null) return (T)s_clone.Invoke(original, null);
            var map = new Dictionary<object, object>();
            GameObject copy;
            s_suspend++;
            try
            {
                copy = Copy(src, map);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component c)
                        foreach (var f in Fields(c.GetType(), false)) f.SetValue(kv.Value, Remap(f.GetValue(c), map, 0));
                copy.name = src.name + "(Clone)";
                copy.transform.SetParent(parent, false);
            }
            finally { s_suspend--; }
            if (copy.activeInHierarchy) Activate(copy, true);
            return (T)map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { m_active = src.m_active };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.m_comps)
                if (!(c is Transform) && c)
                {
                    var k = (Component)Activator.CreateInstance(c.GetType(), true);
                    k.m_go = go;
                    go.m_comps.Add(k);
                    if (k is MonoBehaviour b) s_behaviours.Add(b);
                    map[c] = k;
                }
            foreach (var t in src.transform.m_children) Copy(t.m_go, map).transform.SetParent(go.transform, false);
            return go;
        }

        static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object || depth > 6) return v;
            // An event field in the copy gets a newly constructed event of the same type rather
            // than a copy of the original's. Unity copies the persistent listeners that were set
            // up in the Inspector.
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (v is IList l && IsList(v.GetType()))
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) n.Add(Remap(e, map, depth + 1));
                return n;
            }
            var t = v.GetType();
            if (IsSerializableClass(t))
            {
                var n = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : s_clone.Invoke(v, null);
                foreach (var f in Fields(t, false)) f.SetValue(n, Remap(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
