// Stand-in for the Unity engine: the frame loop, messages, coroutines, scenes, cloning and placeholders.
// The console player (stubs/Player) and the tests drive it with Engine.Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> FRoots = new List<GameObject>();
        static readonly List<Coroutine> FCoroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> FDestroy_List = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> FMethods = new Dictionary<(Type, string), MethodInfo>();
        static string FPending_Scene;

        public static string SceneName { get; private set; } = string.Empty;
        public static int Frame { get; private set; }
        // Builds a scene by name; set by the player from its scene table. False when the name is unknown.
        public static Func<string, bool> SceneBuilder;
        // Inspector array sizes of placeholder components, "Type.Field" -> length (from the player's scene table);
        // arrays of art, sounds or prefabs get blank assets and placeholder prefabs.
        public static readonly Dictionary<string, int> InspectorArrays = new Dictionary<string, int>();
        // Animation events of the missing clips, "Type.Method" -> seconds after the state starts (player's table).
        public static readonly Dictionary<string, float> AnimationEvents = new Dictionary<string, float>();
        // Parts of unwritten content that sit inside another part, "Name" -> name of the part holding it where their parent
        // has that part (player's table).
        public static readonly Dictionary<string, string> PlaceholderHolders = new Dictionary<string, string>();
        // Where placeholder content sits in its parent and its size: name -> rect (position, size).
        public static readonly Dictionary<string, Rect> PlaceholderLayout = new Dictionary<string, Rect>();
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots { get { return FRoots.ToArray(); } }

        public static void Print(string line) { Output?.Invoke(line); }
        internal static void Error(string where, Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string msg = where + ": " + e;
            Errors.Add(msg);
            Console.Error.WriteLine(msg);
        }

        // Destroys every object and clears the frame state; used between tests and by the player's start.
        public static void Reset()
        {
            foreach (GameObject go in FRoots.ToArray()) DestroyNow(go);
            FRoots.Clear(); FCoroutines.Clear(); FDestroy_List.Clear();
            FPending_Scene = null; SceneName = string.Empty; QuitRequested = false; Errors.Clear();
            // Seeding with 1 makes every run draw the same random numbers, unlike Unity, which
            // seeds its generator differently at each start.
            Time.Reset(); Input.Reset(); Resources.Reset(); Random.InitState(1);
        }

        // A scene root or other object of scene content that was not written (see README: placeholders).
        public static GameObject CreatePlaceholder(string name) { return new GameObject(name, true); }

        public static void LoadSceneNow(string name)
        {
            foreach (GameObject go in FRoots.ToArray()) if (!go.FKeep) DestroyNow(go);
            SceneName = name;
            if (SceneBuilder == null || !SceneBuilder(name)) Error("LoadScene", new ArgumentException("scene not in the player's table: " + name));
        }
        internal static void RequestScene(string name) { FPending_Scene = name; }

        // ---- hierarchy ----
        internal static void AddRoot(GameObject go) { if (!FRoots.Contains(go)) FRoots.Add(go); Changed(); }
        internal static void RemoveRoot(GameObject go) { FRoots.Remove(go); Changed(); }

        static List<GameObject> Walk(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Stack<Transform> todo = new Stack<Transform>();
            todo.Push(go.transform);
            while (todo.Count > 0)
            {
                Transform t = todo.Pop();
                list.Add(t.gameObject);
                for (int i = t.FChildren.Count - 1; i >= 0; i--) todo.Push(t.FChildren[i]);
            }
            return list;
        }

        // The hierarchy and its components, listed again only after a change to either.
        static int FVersion, FObjects_Version = -1, FComponents_Version = -1;
        static GameObject[] FObjects;
        static Component[] FComponents;
        internal static void Changed() { FVersion++; }
        public static GameObject[] AllObjects()
        {
            if (FObjects_Version != FVersion)
            {
                List<GameObject> all = new List<GameObject>();
                foreach (GameObject r in FRoots.ToArray()) all.AddRange(Walk(r));
                FObjects = all.ToArray();
                FObjects_Version = FVersion;
            }
            return FObjects;
        }
        // The live components of a type, listed again only after a change.
        static int FTyped_Version = -1;
        static readonly Dictionary<Type, Array> FTyped = new Dictionary<Type, Array>();
        internal static T[] Components<T>()
        {
            if (FTyped_Version != FVersion) { FTyped.Clear(); FTyped_Version = FVersion; }
            if (!FTyped.TryGetValue(typeof(T), out Array list)) FTyped[typeof(T)] = list = AllComponents().OfType<T>().ToArray();
            return (T[])list;
        }
        public static Component[] AllComponents()
        {
            if (FComponents_Version != FVersion)
            {
                List<Component> all = new List<Component>();
                foreach (GameObject g in AllObjects()) foreach (Component c in g.FComponents) if (!c.FDestroyed) all.Add(c);
                FComponents = all.ToArray();
                FComponents_Version = FVersion;
            }
            return FComponents;
        }

        public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name + Rank(t); }

        // Copies of one prefab under one parent (the rows of a list) share a name: paths tell them apart by rank,
        // Name(Clone), Name(Clone)[1], Name(Clone)[2]...
        static string Rank(Transform t)
        {
            if (!t.name.EndsWith("(Clone)")) return string.Empty;
            int rank = 0;
            foreach (Transform s in t.parent.FChildren) { if (s == t) break; if (s.name == t.name) rank++; }
            return rank == 0 ? string.Empty : "[" + rank + "]";
        }

        internal static GameObject FindGameObject(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in AllObjects())
            {
                if (go.name == parts[parts.Length - 1] && go.activeInHierarchy && MatchesPath(go.transform, parts)) return go;
            }
            // When no active object matches, a placeholder root of that name is made and searched.
            // A lookup here therefore gives an object where Unity's GameObject.Find returns null;
            // it gives null only when the rest of the path is missing under that root.
            GameObject root = FRoots.FirstOrDefault(r => r.name == parts[0] && r.FPlaceholder) ?? new GameObject(parts[0], true);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts.Skip(1)))?.gameObject;
        }
        static bool MatchesPath(Transform t, string[] parts)
        {
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
            {
                if (t == null || t.name != parts[i]) return false;
            }
            return true;
        }

        // ---- messages ----
        static MethodInfo Method(Type type, string name)
        {
            if (FMethods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            FMethods[(type, name)] = m;
            return m;
        }
        internal static bool HasMethod(Component c, string name) { return Method(c.GetType(), name) != null; }

        internal static object Invoke(Component c, string name, object arg)
        {
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                object r = m.Invoke(c, args);
                // As Unity, a Start declared as IEnumerator runs as a coroutine.
                if (name == "Start" && r is IEnumerator ie && c is MonoBehaviour mb) StartCoroutine(mb, ie);
                return r;
            }
            catch (Exception e) { Error(c.GetType().Name + "." + name, e); return null; }
        }

        internal static void SendMessage(GameObject go, string method, object value, bool broadcast)
        {
            IEnumerable<GameObject> targets = broadcast ? Walk(go) : new List<GameObject> { go };
            foreach (GameObject g in targets.ToArray())
                foreach (Component c in g.FComponents.ToArray())
                    if (c is MonoBehaviour && !c.FDestroyed && HasMethod(c, method)) Invoke(c, method, value);
        }

        internal static void Message(GameObject go, string method, object value)
        {
            foreach (Component c in go.FComponents.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled && HasMethod(c, method)) Invoke(c, method, value);
        }

        internal static void Added(Component c)
        {
            Changed();
            if (c.FGameObject.FPlaceholder) FillInspector(c);
            if (c.FGameObject.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c)
        {
            if (c.FDestroyed) return;
            if (!c.FAwoken) { c.FAwoken = true; if (c is MonoBehaviour) Invoke(c, "Awake", null); }
            if (c is Behaviour b && b.enabled && !c.FDestroyed && c.FGameObject.activeInHierarchy) { if (c is MonoBehaviour) Invoke(c, "OnEnable", null); }
        }

        internal static void ActiveChanged(GameObject go, bool now)
        {
            foreach (GameObject g in Walk(go).ToArray())
            {
                if (g != go && !g.FActive) continue;
                if (g.transform.parent != null && !g.transform.parent.gameObject.activeInHierarchy && now) continue;
                foreach (Component c in g.FComponents.ToArray())
                {
                    if (now) Activate(c);
                    else if (c is Collider2D col && col.enabled) Physics2D.Disabled(col);
                    else if (c is MonoBehaviour mb && c.FAwoken && !c.FDestroyed)
                    {
                        StopAllCoroutines(mb);
                        if (mb.enabled) Invoke(c, "OnDisable", null);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool value)
        {
            if (b is Collider2D col && !value) Physics2D.Disabled(col);
            if (!(b is MonoBehaviour)) return;
            if (value) Activate(b);
            else if (b.FAwoken) Invoke(b, "OnDisable", null);
        }

        // ---- inspector fields of placeholder components ----
        static readonly Type[] FAsset_Types = { typeof(AudioClip), typeof(Sprite), typeof(Texture2D), typeof(Material) };
        static bool Prefab(Type t) { return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !typeof(Transform).IsAssignableFrom(t)); }
        static Object Blank(Type t, string name)
        {
            if (!Prefab(t)) return Resources.Blank(t, name);
            GameObject go = new GameObject(name, true, null, true);
            return t == typeof(GameObject) ? go : go.GetComponent(t);
        }
        static void FillInspector(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    if (FAsset_Types.Contains(ft) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Resources.Blank(ft, t.Name + "." + f.Name));
                    }
                    else if (ft.IsArray && (FAsset_Types.Contains(ft.GetElementType()) || Prefab(ft.GetElementType()))
                        && InspectorArrays.TryGetValue(t.Name + "." + f.Name, out int n) && (f.GetValue(c) as Array)?.Length != n)
                    {
                        Array a = Array.CreateInstance(ft.GetElementType(), n);
                        for (int i = 0; i < n; i++) a.SetValue(Blank(ft.GetElementType(), t.Name + "." + f.Name + i), i);
                        f.SetValue(c, a);
                    }
                }
            }
        }

        // ---- destroy ----
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            FDestroy_List.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.FDestroyed) return;
            Changed();
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (GameObject g in Enumerable.Reverse(Walk(go)).ToArray())
                {
                    foreach (Component c in g.FComponents.ToArray()) DestroyComponent(c, active && g.activeInHierarchy);
                    g.FDestroyed = true;
                }
                if (go.transform.parent != null) go.transform.parent.FChildren.Remove(go.transform);
                FRoots.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.FGameObject.activeInHierarchy);
                c.FGameObject.FComponents.Remove(c);
            }
            else obj.FDestroyed = true;
        }
        static void DestroyComponent(Component c, bool active)
        {
            if (c.FDestroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopAllCoroutines(mb);
                if (active && mb.enabled && c.FAwoken) Invoke(c, "OnDisable", null);
                if (c.FAwoken) Invoke(c, "OnDestroy", null);
            }
            c.FDestroyed = true;
        }

        // ---- cloning (Instantiate) ----
        internal static Object Clone(Object original, Transform parent, Vector3? position)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) { Object copy = original.ShallowCopy(); return copy; }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src, parent == null ? null : parent, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> kv in map.ToArray())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
            if (position.HasValue) root.transform.position = position.Value;
            Changed();
            if (root.activeInHierarchy) ActiveChanged(root, true);
            return original is Component oc ? map[oc] : root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, src.FPlaceholder, parent);
            go.FActive = src.FActive; go.tag = src.tag; go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform;
            if (st is RectTransform a && go.transform is RectTransform b)
            {
                b.sizeDelta = a.sizeDelta; b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax; b.pivot = a.pivot;
            }
            go.transform.localPosition = st.localPosition; go.transform.localRotation = st.localRotation; go.transform.localScale = st.localScale;
            map[st] = go.transform;
            foreach (Component c in src.FComponents)
            {
                if (c is Transform || c.FDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.FGameObject = go;
                go.FComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform ch in st.FChildren.ToArray()) CloneTree(ch.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type ft = f.FieldType;
                    bool plain = ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray;
                    // Fields of other types, such as List<T> or the game's own serializable
                    // classes, and readonly fields are not copied, so the clone keeps its
                    // constructor's values, unlike Unity, which copies serialized lists and
                    // classes too.
                    if (!plain || f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
                    object v = f.GetValue(src);
                    if (v is Object o && map.TryGetValue(o, out Object m)) v = m;
                    else if (v is Array arr)
                    {
                        Array na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++)
                            if (na.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) na.SetValue(me, i);
                        v = na;
                    }
                    f.SetValue(dst, v);
                }
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine co = new Coroutine { Owner = owner };
            co.Stack.Push(routine);
            // On an inactive object the coroutine is returned already done and never runs, with no
            // error, unlike Unity, which logs an error instead.
            if (!owner.gameObject.activeInHierarchy) { co.Done = true; return co; }
            FCoroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in FCoroutines.Where(c => c.Owner == owner).ToArray()) { co.Done = true; FCoroutines.Remove(co); }
        }

        static void Advance(Coroutine co)
        {
            co.Frame = Frame;
            while (!co.Done)
            {
                IEnumerator top = co.Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Error("coroutine of " + co.Owner.GetType().Name, e); more = false; co.Stack.Clear(); }
                if (!more)
                {
                    if (co.Stack.Count > 0) co.Stack.Pop();
                    if (co.Stack.Count == 0) { co.Done = true; FCoroutines.Remove(co); }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.Stack.Push(nested); continue; }
                co.Waiting = y;
                if (y is WaitForSeconds w) co.Until = Time.time + w.Seconds;
                // As Unity, a coroutine is resumed after those that yielded before it.
                if (FCoroutines.Remove(co)) FCoroutines.Add(co);
                return;
            }
        }

        static void Resume(Func<object, bool> phase, bool sameFrame)
        {
            foreach (Coroutine co in FCoroutines.ToArray())
            {
                if (co.Done || !FCoroutines.Contains(co) || (!sameFrame && co.Frame == Frame)) continue;
                if (co.Owner == null || !co.Owner.gameObject.activeInHierarchy) { co.Done = true; FCoroutines.Remove(co); continue; }
                if (phase(co.Waiting) && Ready(co)) Advance(co);
            }
        }
        static bool Ready(Coroutine co)
        {
            switch (co.Waiting)
            {
                case WaitForSeconds _: return Time.time >= co.Until - 1e-5f;
                case Coroutine c: return c.Done;
                case WWW w: return w.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                default: return true;
            }
        }

        // ---- the frame ----
        // The scripts that have a message, listed again only after a change to the hierarchy or its components.
        static int FWith_Version = -1;
        static readonly Dictionary<string, MonoBehaviour[]> FWith = new Dictionary<string, MonoBehaviour[]>();
        static MonoBehaviour[] With(string message)
        {
            if (FWith_Version != FVersion) { FWith.Clear(); FWith_Version = FVersion; }
            if (!FWith.TryGetValue(message, out MonoBehaviour[] list))
            {
                list = AllComponents().OfType<MonoBehaviour>().Where(b => HasMethod(b, message) || !b.FStarted).ToArray();
                FWith[message] = list;
            }
            return list;
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in With(message))
            {
                if (b.FDestroyed || !b.isActiveAndEnabled) continue;
                if (!b.FStarted)
                {
                    b.FStarted = true;
                    FWith.Remove(message); // listed again without those started
                    if (HasMethod(b, "Start")) Invoke(b, "Start", null);
                    if (b.FDestroyed || !b.isActiveAndEnabled) continue;
                }
                if (HasMethod(b, message)) Invoke(b, message, null);
            }
        }


        public static void Step()
        {
            Frame++;
            Time.Advance();
            // FixedUpdate and the physics step run exactly once per frame here, unlike Unity,
            // which runs them zero or more times a frame to keep a fixed time step.
            Call("FixedUpdate");
            Physics2D.Step();
            Resume(w => w is WaitForFixedUpdate, true);
            Call("Update");
            // Blocks until every request made so far has answered, or for up to 15 seconds, so a
            // yielded WWW is done when coroutines resume below. Unity never holds the frame for
            // the network.
            WWW.WaitPending();
            Resume(w => !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame), false);
            Call("LateUpdate");
            // Animators are ticked after LateUpdate, whereas Unity updates animation between
            // Update and LateUpdate, so an animation event here arrives after that frame's
            // LateUpdate.
            foreach (Animator a in Components<Animator>()) a.Tick(Time.deltaTime);
            AudioSource.Advance(Time.deltaTime);
            Resume(w => w is WaitForEndOfFrame, true);
            foreach (KeyValuePair<Object, float> kv in FDestroy_List.ToArray())
            {
                if (kv.Value <= Time.time) { FDestroy_List.Remove(kv); DestroyNow(kv.Key); }
            }
            Input.EndFrame();
            if (FPending_Scene != null)
            {
                string s = FPending_Scene;
                FPending_Scene = null;
                LoadSceneNow(s);
            }
            PlayerPrefs.Flush();
        }

        // Runs frames for the given simulated seconds (at least one frame).
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.FrameTime - 1e-4));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal float Until;
        internal int Frame;
        internal bool Done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
}
