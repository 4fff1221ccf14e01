// Stand-in for Unity's GameObject: components, tag, layer, activation, SendMessage and Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool isPrefab;
        [SerializeField] internal bool m_Active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Transform = new Transform();
            m_Transform.gameObject = this;
            this.components.Add(m_Transform);
            Engine.Register(this);
            foreach (Type t in components)
                AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.gameObject = this;
            components.Add(m_Transform);
            Engine.Register(this);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_Active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !m_Active)
                    return false;
                Transform p = m_Transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        /// <summary>
        /// A tag that is not defined here simply compares unequal, whereas Unity reports an error
        /// that the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public void SetActive(bool value)
        {
            if (value == m_Active)
                return;
            ChangeHierarchy(() => m_Active = value);
        }

        // Sends the activation messages to every object of the subtree whose activeInHierarchy the change flips.
        internal void ChangeHierarchy(Action change)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(tree);
            List<bool> before = tree.ConvertAll(g => g.activeInHierarchy);
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now != before[i])
                    Engine.ActiveChanged(tree[i], now);
            }
        }

        internal void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform c in m_Transform.children)
                c.gameObject.Collect(list);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { r.m_Type0, r.m_Type1 })
                    if (need != null && GetComponent(need) == null)
                        AddComponent(need);
            if (type == typeof(RectTransform))
            {
                if (!(m_Transform is RectTransform))
                    SwapToRect();
                return m_Transform;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            Serializer.FillDefaults(c);
            Attach(c);
            Engine.Added(this, c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        void SwapToRect()
        {
            RectTransform rt = new RectTransform();
            rt.gameObject = this;
            rt.CopyFrom(m_Transform);
            components[components.IndexOf(m_Transform)] = rt;
            m_Transform = rt;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component GetComponentInChildren(Type type)
        {
            if (!activeInHierarchy && !isPrefab)
                return null;
            Component c = GetComponent(type);
            if (c != null)
                return c;
            foreach (Transform child in m_Transform.children)
            {
                if (!child.gameObject.activeSelf)
                    continue;
                c = child.gameObject.GetComponentInChildren(type);
                if (c != null)
                    return c;
            }
            return null;
        }

        public void SendMessage(string methodName)
        {
            Send(methodName, null, false, true);
        }

        public void SendMessage(string methodName, object value)
        {
            Send(methodName, value, true, true);
        }

        // Calls the named method, public or not, on every component that has it.
        internal bool Send(string methodName, object value, bool hasValue, bool requireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed)
                    continue;
                MethodInfo m = Messages.Find(c.GetType(), methodName, value, hasValue);
                if (m == null)
                    continue;
                received = true;
                Messages.Call(c, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            return received;
        }

        /// <summary>
        /// Only an exact name is matched, so a path such as Parent/Child finds nothing unless one
        /// object bears that whole name, whereas Unity's GameObject.Find follows such a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }
    }
}
