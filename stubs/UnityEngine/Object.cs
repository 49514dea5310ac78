// Stand-in for the Unity engine (UnityEngine): Object — a destroyed object equals null; Instantiate clones a
// hierarchy as Unity's serializer does; Destroy, DestroyImmediate, DontDestroyOnLoad, FindObjectOfType(s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o == null ? destroyed : o is Object ob && this == ob; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object CloneAsset()
        {
            // MemberwiseClone copies every field shallowly, so the clone shares the original's
            // arrays, lists and class instances and keeps its non-serialized fields, while Unity's
            // Instantiate copies only serialized fields and deep-copies serializable data.
            var o = (Object)MemberwiseClone();
            o.id = ++lastId;
            o._name = _name + "(Clone)";
            return o;
        }

        public static Object Instantiate(Object original) { return Cloner.Clone(original); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
        public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
        /// <summary>
        /// allowDestroyingAssets is ignored and any object is destroyed, while Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Engine.DestroyNow(obj); }

        /// <summary>
        /// For a child, this marks its root to be kept, with no warning, while Unity's
        /// DontDestroyOnLoad works only on root objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { foreach (var o in Engine.FindAll(type)) return o; return null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return new List<Object>(Engine.FindAll(typeof(T))).ConvertAll(o => (T)o).ToArray(); }
        public static Object[] FindObjectsOfType(Type type) { return new List<Object>(Engine.FindAll(type)).ToArray(); }
    }

    // Instantiate: copies public and [SerializeField] fields (Unity's rule, the engine's own types included),
    // re-points references into the cloned hierarchy, deep-copies [Serializable] classes, arrays and lists.
    static class Cloner
    {
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)src == null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            GameObject root;
            Engine.suspend++;
            try
            {
                root = CloneTree(src, null, map, pairs);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = src.transform.position;
                root.transform.localRotation = src.transform.rotation;
                foreach (var c in pairs)
                {
                    var d = map[c];
                    CopyFields(c, d, map, 0);
                    Fill(d, 0);
                    if (c is Behaviour b) ((Behaviour)d).enabledField = b.enabledField;
                }
            }
            finally { Engine.suspend--; }
            if (Engine.Live(root) && root.activeInHierarchy) Engine.SetTreeActive(root, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> pairs)
        {
            var go = new GameObject(src.name) { layer = src.layer, active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null) go.transform.Attach(parent);
            foreach (var c in src.components)
                if (!(c is Transform)) { map[c] = go.AddRaw(c.GetType()); pairs.Add(c); }
            foreach (var ch in src.transform.children) CloneTree(ch.gameObject, go.transform, map, pairs);
            return go;
        }

        static bool Serializable(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // The serialized fields of a type, base classes included, stopping at the engine's component bases.
        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] r;
            if (fieldCache.TryGetValue(type, out r)) return r;
            var l = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(MonoBehaviour)
                 && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) l.Add(f);
                }
            return fieldCache[type] = l.ToArray();
        }

        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(s.GetType()))
            {
                var v = Copy(f.GetValue(s), map, depth);
                if (v != Skip) f.SetValue(d, v);
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            if (v is Delegate) return Skip;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return Skip;
            var a = v as Array;
            if (a != null)
            {
                if (a.Rank != 1) return Skip;
                var n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    var e = Copy(a.GetValue(i), map, depth + 1);
                    if (e == Skip) return Skip;
                    n.SetValue(e, i);
                }
                return n;
            }
            // Lists and arrays nested inside lists or arrays are copied in full here too, though
            // Unity's serializer does not serialize such nested collections.
            if (IsList(t))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v)
                {
                    var e = Copy(x, map, depth + 1);
                    if (e == Skip) return Skip;
                    n.Add(e);
                }
                return n;
            }
            if (!Serializable(t)) return t.IsValueType ? v : Skip;
            // The copy keeps the value's own runtime class, while Unity's serializer, without
            // [SerializeReference], stores a [Serializable] field as its declared type.
            var c = t.IsValueType ? RuntimeHelpers.GetUninitializedObject(t) : New(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }

        // The inspector rule: null serialized strings, arrays, lists and [Serializable] class fields become empty.
        internal static void Fill(object o, int depth)
        {
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                var v = f.GetValue(o);
                var ft = f.FieldType;
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray && ft.GetArrayRank() == 1) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft)) v = Activator.CreateInstance(ft);
                    else if (Serializable(ft) && !ft.IsAbstract) v = New(ft);
                    else continue;
                    f.SetValue(o, v);
                }
                if (!v.GetType().IsValueType && Serializable(v.GetType())) Fill(v, depth + 1);
            }
        }
    }
}
