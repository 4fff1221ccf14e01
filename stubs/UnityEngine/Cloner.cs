// Stand-in for Unity's serializer: the default values of serialized fields, and Instantiate's copy of
// a hierarchy with its components' serialized fields, references inside the original pointing at the
// clone's own parts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, List<FieldInfo>> fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            List<FieldInfo> list;
            if (fields.TryGetValue(type, out list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Flags))
                    if (!f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
            fields[type] = list;
            return list;
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsSerializable && t != typeof(object) && t != typeof(string)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly;
        }

        static object Create(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // A new component holds empty strings, lists, arrays and plain classes where the code left null.
        internal static void FillDefaults(object obj)
        {
            FillDefaults(obj, 0);
        }

        static void FillDefaults(object obj, int depth)
        {
            // Nesting stops after eight levels here, while Unity's serializer only gives up past
            // ten levels.
            if (depth > 7)
                return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null)
                    continue;
                Type t = f.FieldType;
                if (t == typeof(string))
                    f.SetValue(obj, "");
                else if (t.IsArray)
                    f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(obj, Activator.CreateInstance(t));
                else if (IsSerializableClass(t) && t != obj.GetType())
                {
                    object v = Create(t);
                    FillDefaults(v, depth + 1);
                    f.SetValue(obj, v);
                }
            }
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, depth));
        }

        static object CloneValue(object v, Dictionary<Object, Object> map, int depth)
        {
            // A null string or plain-class field stays null in the clone here, whereas Unity's
            // serializer gives the copy an empty string or a new instance.
            if (v == null)
                return null;
            if (v is Object o)
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsValueType || t == typeof(string) || depth > 7)
                return v;
            if (t.IsArray)
            {
                Array a = (Array)v;
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    copy.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                    copy.Add(CloneValue(e, map, depth + 1));
                return copy;
            }
            if (IsSerializableClass(t))
            {
                object copy = Create(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<Component> sources = new List<Component>();
            Engine.Suspend();
            try
            {
                GameObject root = CloneTree(src, map, sources);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = position ?? src.transform.position;
                root.transform.localRotation = rotation ?? src.transform.rotation;
                root.transform.localScale = src.transform.lossyScale;
                foreach (Component c in sources)
                {
                    Component copy = (Component)map[c];
                    if (!(c is Transform))
                        Serializer.CopyFields(c, copy, map, 0);
                }
                foreach (Component c in sources)
                    if (!(c is Transform))
                        Engine.Added(((Component)map[c]).gameObject, (Component)map[c]);
                return map[original];
            }
            finally
            {
                Engine.Resume();
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, src.transform is RectTransform);
            go.m_Active = src.m_Active;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            Transform t = go.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            map[src.transform] = t;
            foreach (Component c in src.components)
            {
                sources.Add(c);
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject g = CloneTree(child.gameObject, map, sources);
                g.transform.m_Parent = t;
                t.children.Add(g.transform);
            }
            return go;
        }
    }
}
