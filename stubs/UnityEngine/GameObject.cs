// Stand-in for the Unity engine (UnityEngine): GameObject, Component and Behaviour — activation, components
// (AddComponent with the inspector rule and RequireComponent, the GetComponent family), GameObject.Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// GameObject keeps its component list, with its transform first, and registers itself with
    /// Engine when constructed. SetActive, AddComponent and enabled changes reach the lifecycle
    /// through Engine only while Engine.Live holds. The GetComponent family searches components in
    /// list order. A Component takes its owner from Engine.constructing, which the GameObject
    /// constructor and AddRaw set just before creating it.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;
        readonly Transform _transform;
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            Engine.constructing = this;
            // Every object gets a RectTransform here, where Unity gives a plain Transform to an
            // object that is not made as a UI element.
            _transform = new RectTransform();
            components.Add(_transform);
            Engine.objects.Add(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); } }

        internal bool InPrefab
        {
            get { for (var t = _transform; (object)t != null; t = t._parent) if (t.gameObject.prefab) return true; return false; }
        }
        internal bool Kept { get { return _transform.root.gameObject.kept; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy && Engine.Live(this)) Engine.SetTreeActive(this, !before);
        }

        public static GameObject Find(string name) { return Engine.Find(name); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return _transform;
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = AddRaw(type);
            Cloner.Fill(c, 0);
            var mb = c as MonoBehaviour;
            if ((object)mb != null && Engine.Live(this)) Engine.Activate(mb);
            return c;
        }

        internal Component AddRaw(Type type)
        {
            Engine.constructing = this;
            var c = (Component)Activator.CreateInstance(type, true);
            components.Add(c);
            var mb = c as MonoBehaviour;
            if ((object)mb != null) Engine.behaviours.Add(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T) return (T)(object)c;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (var c in components) if (c is T) l.Add((T)(object)c);
            return l.ToArray();
        }
        public Component[] GetComponents(Type type) { return components.FindAll(type.IsInstanceOfType).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(_transform, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(_transform, includeInactive, l, false);
            return l.ToArray();
        }
        static bool Collect<T>(Transform t, bool inactive, List<T> l, bool one)
        {
            if (!inactive && !t.gameObject.activeInHierarchy) return false;
            foreach (var c in t.gameObject.components)
                if (c is T) { l.Add((T)(object)c); if (one) return true; }
            foreach (var ch in t.children) if (Collect(ch, inactive, l, one)) return true;
            return false;
        }

        // As Unity 5: only components on active objects are found.
        public T GetComponentInParent<T>()
        {
            for (var t = _transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy)
                {
                    var c = t.gameObject.GetComponent<T>();
                    if (c != null) return c;
                }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public Component() { go = Engine.constructing; }

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        // Toggling a MonoBehaviour on an active object calls OnEnable / OnDisable.
        public virtual bool enabled
        {
            get { return enabledField; }
            set { if (enabledField == value) return; enabledField = value; Engine.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled { get { return enabled && go.activeInHierarchy; } }
    }
}
