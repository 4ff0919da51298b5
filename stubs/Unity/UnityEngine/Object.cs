// Stand-in for the Unity engine: objects, game objects, components and transforms.
// Plain, deterministic and only what the game's scripts call. See README ("Stand-ins").
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string FName = string.Empty;
        internal bool FDestroyed;
        static int FNext_Id = 1;
        readonly int FId = FNext_Id++;

        public Object() { }

        public virtual string name { get { return FName; } set { FName = value ?? string.Empty; } }
        public override string ToString() { return name; }

        internal virtual bool IsAlive { get { return !FDestroyed; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && o.IsAlive; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || !a.IsAlive;
            bool bn = ReferenceEquals(b, null) || !b.IsAlive;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !IsAlive); }
        public override int GetHashCode() { return FId; }

        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.FKeep = true;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, null); }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.AllComponents().OfType<T>().FirstOrDefault(c => c is not Component cc || cc.gameObject.activeInHierarchy);
        }

        internal Object ShallowCopy() { return (Object)MemberwiseClone(); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> FComponents = new List<Component>();
        internal bool FActive = true;
        internal bool FKeep;
        internal bool FPrefab;                 // an asset: no messages
        internal bool FPlaceholder;            // scene or prefab content that was not written: see README
        Transform FTransform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool placeholder, Transform parent = null, bool prefab = false)
        {
            this.name = name;
            FPlaceholder = placeholder;
            FPrefab = prefab;
            FTransform = placeholder ? new RectTransform() : new Transform();
            FTransform.FGameObject = this;
            FComponents.Add(FTransform);
            if (parent != null) { FTransform.FParent = parent; parent.FChildren.Add(FTransform); Engine.Changed(); }
            else if (!prefab) Engine.AddRoot(this);
        }

        // A UI graphic needs a RectTransform: the plain Transform gives way to one in the same place.
        void ToRectTransform()
        {
            Transform old = FTransform;
            RectTransform rt = new RectTransform { FGameObject = this, FParent = old.FParent, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.FChildren.AddRange(old.FChildren);
            foreach (Transform child in rt.FChildren) child.FParent = rt;
            if (old.FParent != null) old.FParent.FChildren[old.FParent.FChildren.IndexOf(old)] = rt;
            FComponents[FComponents.IndexOf(old)] = rt;
            FTransform = rt;
        }

        public Transform transform { get { return FTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return FActive; } }
        public bool activeInHierarchy
        {
            get
            {
                if (FDestroyed) return false;
                for (Transform t = FTransform; t != null; t = t.parent)
                {
                    if (!t.gameObject.FActive || t.gameObject.FPrefab) return false;
                }
                return true;
            }
        }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (FActive == value) return;
            bool was = activeInHierarchy;
            FActive = value;
            bool now = activeInHierarchy;
            if (was != now) Engine.ActiveChanged(this, now);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            // A Transform type is created and handed back without being attached to this object,
            // while Unity never adds a second Transform to a GameObject.
            if (c is Transform) return c;
            if (c is UI.Graphic && !(FTransform is RectTransform)) ToRectTransform();
            c.FGameObject = this;
            FComponents.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in FComponents) if (type.IsInstanceOfType(c) && !c.FDestroyed) return c;
            // Unwritten content plays one part: an object that holds one of the game's scripts gets no other by lookup.
            if (FPlaceholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type)
                && !(GameScript(type) && FComponents.Any(c => GameScript(c.GetType()))))
            {
                // In Unity a lookup that finds nothing gives null and never adds a component; this
                // branch belongs to placeholder objects only.
                return AddComponent(type);
            }
            return null;
        }
        static bool GameScript(Type t) { return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(GameObject).Assembly; }
        public T[] GetComponents<T>() { return FComponents.Where(c => !c.FDestroyed).OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(FTransform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool inactive, List<T> list)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return;
            list.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform c in t.FChildren.ToArray()) Collect(c, inactive, list);
        }
        /// <summary>
        /// Inactive objects are searched too, whereas Unity's GetComponentInParent by default
        /// matches only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = FTransform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponents<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string method, object value = null) { Engine.SendMessage(this, method, value, false); }

        public static GameObject Find(string name) { return Engine.FindGameObject(name); }
    }

    public class Component : Object
    {
        internal GameObject FGameObject;
        internal bool FAwoken, FStarted;

        public GameObject gameObject { get { return FGameObject; } }
        public Transform transform { get { return FGameObject?.transform; } }
        public override string name { get { return FGameObject?.name ?? base.name; } set { if (FGameObject != null) FGameObject.name = value; } }
        internal override bool IsAlive { get { return !FDestroyed && FGameObject != null && !FGameObject.FDestroyed; } }

        public T GetComponent<T>() { return FGameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return FGameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return FGameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return FGameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool FEnabled = true;
        public bool enabled
        {
            get { return FEnabled; }
            set
            {
                if (FEnabled == value) return;
                FEnabled = value;
                if (FGameObject != null && FGameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
        public bool isActiveAndEnabled { get { return FEnabled && FGameObject != null && FGameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public void StopAllCoroutines() { Engine.StopAllCoroutines(this); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform FParent;
        internal readonly List<Transform> FChildren = new List<Transform>();
        Vector3 FLocalPosition;
        Quaternion FLocalRotation = Quaternion.identity;
        Vector3 FLocalScale = Vector3.one;

        public Transform parent { get { return FParent; } set { SetParent(value); } }
        public Transform root { get { Transform t = this; while (t.FParent != null) t = t.FParent; return t; } }
        public int childCount { get { return FChildren.Count; } }
        public Transform GetChild(int index) { return FChildren[index]; }
        public IEnumerator GetEnumerator() { return FChildren.ToList().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = FGameObject.activeInHierarchy;
            if (FParent != null) FParent.FChildren.Remove(this); else Engine.RemoveRoot(FGameObject);
            FParent = p;
            if (p != null) p.FChildren.Add(this); else Engine.AddRoot(FGameObject);
            Engine.Changed();
            if (worldPositionStays) position = world;
            bool now = FGameObject.activeInHierarchy;
            if (was != now) Engine.ActiveChanged(FGameObject, now);
        }

        public Vector3 localPosition { get { return FLocalPosition; } set { FLocalPosition = value; } }
        public Vector3 position
        {
            get { return FParent == null ? FLocalPosition : FParent.position + FParent.rotation * Vector3.Scale(FParent.lossyScale, FLocalPosition); }
            set
            {
                if (FParent == null) { FLocalPosition = value; return; }
                Vector3 d = Quaternion.Inverse(FParent.rotation) * (value - FParent.position);
                Vector3 s = FParent.lossyScale;
                FLocalPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Quaternion localRotation { get { return FLocalRotation; } set { FLocalRotation = value; } }
        public Quaternion rotation
        {
            get { return FParent == null ? FLocalRotation : FParent.rotation * FLocalRotation; }
            set { FLocalRotation = FParent == null ? value : Quaternion.Inverse(FParent.rotation) * value; }
        }
        public Vector3 localScale { get { return FLocalScale; } set { FLocalScale = value; } }
        public Vector3 lossyScale { get { return FParent == null ? FLocalScale : Vector3.Scale(FParent.lossyScale, FLocalScale); } }

        public void SetSiblingIndex(int i)
        {
            if (FParent == null) return;
            FParent.FChildren.Remove(this);
            FParent.FChildren.Insert(Math.Max(0, Math.Min(i, FParent.FChildren.Count)), this);
            Engine.Changed();
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        Transform Child(string name) { return FChildren.FirstOrDefault(c => c.name == name && !c.FDestroyed); }

        // Finds a child by name or path; on placeholder content a missing one is made as a new placeholder.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = t.Child(part);
                if (next == null)
                {
                    // Unity's Find gives null for any missing part; only placeholder content here
                    // makes the part instead.
                    if (!t.FGameObject.FPlaceholder) return null;
                    Transform holder = Engine.PlaceholderHolders.TryGetValue(part, out string h) ? t.Child(h) ?? t : t;
                    next = new GameObject(part, true, holder).transform;
                    if (Engine.PlaceholderLayout.TryGetValue(part, out Rect r))
                    {
                        RectTransform rt = next.GetComponent<RectTransform>();
                        rt.anchoredPosition = r.position;
                        rt.sizeDelta = r.size;
                    }
                }
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Always the local position, whatever the anchors and pivot, while Unity measures
        /// anchoredPosition from the anchors' reference point, so changing anchors here moves
        /// nothing.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// offsetMin and offsetMax are independent stored values here; in Unity they are derived
        /// from the anchored position and size and setting them changes both.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// Size is sizeDelta alone; in Unity the rect also grows by the parent's size times the
        /// spread between anchorMin and anchorMax, which this stub never adds.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
