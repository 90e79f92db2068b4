// Stand-in only: Unity's Instantiate: a deep copy of an object tree, references inside the tree pointing to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Object copy = original.ShallowCopy();
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject source = go ?? comp.m_GameObject;
            GameObject clone = CreateTree(source, map);
            clone.m_Name = source.m_Name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
                }
            }
            if (parent != null)
            {
                clone.m_Transform.Attach(parent);
            }
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Value is Component)
                {
                    Lifecycle.Register((Component)pair.Value);
                }
            }
            Lifecycle.SyncTree(clone);
            return go != null ? clone : map[comp];
        }

        static GameObject CreateTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.m_Name, false);
            clone.m_ActiveSelf = source.m_ActiveSelf;
            clone.isPlaceholder = source.isPlaceholder;
            clone.placeholderDepth = source.placeholderDepth;
            clone.tag = source.tag;
            clone.layer = source.layer;
            map[source] = clone;
            foreach (Component c in source.components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                if (c is Transform)
                {
                    clone.m_Transform = (Transform)copy;
                }
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                CreateTree(child.m_GameObject, map).m_Transform.Attach(clone.m_Transform);
            }
            return clone;
        }

        // Stand-in types keep all their state; the game's scripts only what Unity serializes.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly && Placeholders.IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly && !engine)
                    {
                        continue;
                    }
                    if (!engine && (!Placeholders.IsSerialized(f) || !IsSerializable(f.FieldType)))
                    {
                        continue;
                    }
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsValueType)
            {
                return Placeholders.IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
            }
            Type elem = Placeholders.ElementType(t);
            if (elem != null)
            {
                return Placeholders.ElementType(elem) == null && IsSerializable(elem);
            }
            return Placeholders.IsSerializableClass(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            // Structs come back unchanged, so object references inside a serializable struct still
            // point at the originals; Unity remaps those to the copies as well.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            if (value is Events.UnityEventBase)
            {
                // Listeners added in code are not copied by Unity.
                return Activator.CreateInstance(value.GetType(), true);
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value.GetType();
            if (Placeholders.ElementType(type) != null)
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (Placeholders.IsSerializableClass(type) || type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Object).Assembly)
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
