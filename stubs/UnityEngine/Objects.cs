// Stand-in for the Unity engine (UnityEngine): objects, components and their life cycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        internal virtual bool Gone { get { return false; } }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = ReferenceEquals(a, null) || a.Gone, bGone = ReferenceEquals(b, null) || b.Gone;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return base.Equals(other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Destroys at once; null is tolerated.</summary>
        public static void Destroy(Object obj)
        {
            // Unity defers destruction to the end of the frame, while here the tree is torn down
            // during the call. A Transform passed here is removed like any other component, while
            // Unity refuses to destroy a Transform.
            GameObject go = obj as GameObject;
            if (go != null) go.DestroyTree();
            else if (obj is Component c && c.gameObject != null) c.gameObject.RemoveComponent(c);
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        bool active = true;
        internal override bool Gone { get { return destroyed; } }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            all.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            // Matches the whole name only; Unity's Find also accepts a path such as a parent and
            // child joined by a slash.
            return all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, keeping parent and children.
                t.parent = transform.parent;
                t.children.AddRange(transform.children);
                foreach (Transform child in t.children) child.parent = t;
                if (t.parent != null) t.parent.children[t.parent.children.IndexOf(transform)] = t;
                components.Remove(transform);
            }
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour mb) mb.Activate();
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t) transform = t;
            components.Add(c);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb && activeInHierarchy) mb.Deactivate();
            components.Remove(c);
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Own components, and those of descendants active all the way down.</summary>
        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
            }
            return found.ToArray();
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            List<GameObject> tree = Tree();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            active = value;
            for (int i = 0; i < tree.Count; i++)
            {
                if (before[i] == tree[i].activeInHierarchy) continue;
                foreach (MonoBehaviour mb in tree[i].components.OfType<MonoBehaviour>().ToList())
                {
                    if (value) mb.Activate(); else mb.Deactivate();
                }
            }
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }

        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (!activeInHierarchy || !mb.enabled) continue;
                MethodInfo m = MonoBehaviour.FindMethod(mb.GetType(), methodName);
                if (m == null) continue;
                received = true;
                m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            foreach (Transform child in transform.children) tree.AddRange(child.gameObject.Tree());
            return tree;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            if (activeInHierarchy)
            {
                foreach (GameObject g in Tree().Where(g => g.activeInHierarchy))
                {
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) mb.Deactivate();
                }
            }
            foreach (GameObject g in Tree())
            {
                g.destroyed = true;
                all.Remove(g);
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>()) MonoBehaviour.Forget(mb);
            }
            if (transform.parent != null) transform.parent.children.Remove(transform);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool Gone { get { return gameObject == null; } }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 euler;

        public Transform parent { get; internal set; }
        /// <summary>
        /// A plain stored value here: moving a parent does not move its children, unlike Unity,
        /// where position is the world position worked out through the parents.
        /// </summary>
        public Vector3 position { get; set; }

        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
        }

        /// <summary>Reported within 0 to 360, as Unity reports it.</summary>
        public Vector3 localEulerAngles
        {
            get { return euler; }
            set { euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle < 0 ? angle + 360f : angle;
        }
    }

    /// <summary>Anchors together, pivot in the centre: offsets are the edges around anchoredPosition.</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; }
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - sizeDelta * 0.5f; }
            set { SetEdges(value, offsetMax); }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + sizeDelta * 0.5f; }
            set { SetEdges(offsetMin, value); }
        }

        void SetEdges(Vector2 min, Vector2 max)
        {
            sizeDelta = max - min;
            anchoredPosition = min + sizeDelta * 0.5f;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls neither OnEnable nor OnDisable, as Unity's property
        /// does. While it is false, this stub also pauses the behaviour's coroutines, which Unity
        /// keeps running.
        /// </summary>
        public bool enabled = true;
    }
}
