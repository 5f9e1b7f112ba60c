// Stand-in for the Unity engine (absent here): objects, the transform hierarchy, components and
// behaviours. A plain stand-in that holds state for real; it draws nothing. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        private string objName;
        internal bool destroyed;

        public string name
        {
            get { return objName; }
            set { objName = value; }
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = ReferenceEquals(x, null) || x.destroyed;
            bool yNull = ReferenceEquals(y, null) || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return objName;
        }

        /// <summary>Destroyed at the end of the current frame, as in the engine.</summary>
        public static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null)) Runtime.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Runtime.destroyNow(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Clones the object's whole hierarchy with its components. Public and [SerializeField] fields are copied;
        /// references that point inside the cloned hierarchy are pointed at their clones.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject or a Component can be cloned; any other Object fails the cast and
            // throws, where Unity also clones assets such as ScriptableObjects.
            GameObject src = original is GameObject g ? g : ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = cloneTree(src, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c && !(c is Transform)) copyFields(c, (Component)pair.Value, map);
                if (pair.Key is Transform t)
                {
                    ((Transform)pair.Value).localPosition = t.localPosition;
                    ((Transform)pair.Value).localScale = t.localScale;
                }
            }
            copy.transform.SetParent(parent);
            Runtime.awakeTree(copy);
            return (T)map[original];
        }

        private static GameObject cloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            // The clone keeps the source's name, unlike Unity, which appends (Clone) to the root's
            // name.
            GameObject copy = new GameObject(src.name, false);
            copy.activeSelf_ = src.activeSelf;
            map[src] = copy;
            map[src.transform] = copy.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject_ = copy;
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = cloneTree(child.gameObject, map);
                cc.transform.SetParent(copy.transform);
            }
            return copy;
        }

        private static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    f.SetValue(to, remap(f.GetValue(from), map));
                }
            }
        }

        private static object remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Events.UnityEventBase ev)
            {
                return ev.copy(t => remap(t, map));
            }
            if (value is Array arr && !(value is string))
            {
                Array na = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(remap(arr.GetValue(i), map), i);
                return na;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList nl = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in list) nl.Add(remap(e, map));
                return nl;
            }
            // Other values are copied by reference, so a plain serializable class is shared by the
            // original and the clone, unlike Unity, which deep-copies it.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        private readonly Transform transform_;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            this.name = name;
            // Every object gets a RectTransform, unlike Unity, which gives a plain Transform
            // unless UI makes it a RectTransform.
            transform_ = new RectTransform();
            transform_.gameObject_ = this;
            components.Add(transform_);
            if (register) Runtime.roots.Add(this);
        }

        public Transform transform { get { return transform_; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelf_; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform_; t != null; t = t.parent)
                {
                    if (!t.gameObject.activeSelf_ || t.gameObject.destroyed) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (!was && activeInHierarchy) Runtime.awakeTree(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject_ = this;
            components.Add(c);
            if (activeInHierarchy && c is MonoBehaviour mb) Runtime.awake(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed) return t;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return transform_.findInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform_; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        /// <summary>
        /// Inactive children and their components are included, unlike Unity, which skips them
        /// unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            transform_.collect(found);
            return found.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;

        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }

        public new string name
        {
            get { return gameObject_.name; }
            set { gameObject_.name = value; }
        }

        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject_.GetComponentInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject_.GetComponentInParent<T>(); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parent_;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return parent_; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Adds local positions only; parent scale and rotation are ignored, unlike Unity.
            get { return parent_ == null ? localPosition : parent_.position + localPosition; }
            set { localPosition = parent_ == null ? value : value - parent_.position; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// worldPositionStays is ignored and localPosition kept, so the world position moves with
        /// the new parent; Unity keeps the world position when it is true.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (parent_ != null) parent_.children.Remove(this);
            else Runtime.roots.Remove(gameObject);
            parent_ = p;
            if (p != null) p.children.Add(this);
            else Runtime.roots.Add(gameObject);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Matches a direct child's name only; Unity also accepts a path such as a/b.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in children)
            {
                if (c.gameObject.name == n) return c;
            }
            return null;
        }

        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        internal T findInChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default(T);
            T found = gameObject.GetComponent<T>();
            if (found != null) return found;
            foreach (Transform c in children)
            {
                found = c.findInChildren<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        internal void collect<T>(List<T> found)
        {
            foreach (Component c in gameObject.components)
            {
                if (c is T t && !c.destroyed) found.Add(t);
            }
            foreach (Transform c in children) c.collect(found);
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        /// <summary>
        /// The origin is zero and the size comes from sizeDelta alone; Unity offsets by the pivot
        /// and adds the anchors' span.
        /// </summary>
        public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Awake on creation, Start before the first Update, Update once a frame while active and enabled.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
    }
}
