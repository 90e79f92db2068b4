// Stand-in only: blank stand-ins for the scene and prefab content that is not in the repository
// (null serialized fields of Unity object types get a placeholder when a component is added).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Fills empty serialized fields with blanks when a component is added, walking the fields of
    /// the component and of nested [Serializable] classes. Null strings become empty ones, and null
    /// Unity objects become child GameObjects or components under the owner, or blank assets. Lists
    /// and arrays of Unity objects are filled in the same way. Each placeholder child is one level
    /// deeper than its parent, and Fill stops at depth 4, so chains of placeholders end.
    /// </summary>
    internal static class Placeholders
    {
        const int MaxDepth = 4;          // placeholders this deep get no placeholders of their own
        const int ArrayLength = 10;      // enough for the fixed indices the scripts use

        // Arrays whose length the scripts rely on otherwise: indexed past 9, or looped beside data of a fixed size.
        static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
        {
            { "StepTransforms", 31 },   // RunAway board steps 0..30
            { "PanelList", 16 },        // tutorial panels, PanelList[15]
            { "ExampleList", 4 },       // the four answers of a quiz
        };

        internal static bool IsEngineType(Type t)
        {
            return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal);
        }

        static bool IsScript(Type t)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly != typeof(Object).Assembly;
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
            {
                return false;
            }
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t != typeof(string) && !t.IsArray && !typeof(Object).IsAssignableFrom(t)
                && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Delegate).IsAssignableFrom(t) && !IsEngineType(t);
        }

        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return t.GetGenericArguments()[0];
            }
            return null;
        }

        internal static GameObject MakeChild(string name, GameObject parent)
        {
            GameObject go = new GameObject(name);
            go.isPlaceholder = true;
            go.placeholderDepth = parent.placeholderDepth + 1;
            go.m_Transform.Attach(parent.m_Transform);
            return go;
        }

        internal static void Fill(Component c)
        {
            if (!ReferenceEquals(c.m_GameObject, null) && c.m_GameObject.placeholderDepth < MaxDepth)
            {
                FillFields(c, c.GetType(), c.m_GameObject);
            }
        }

        static void FillFields(object target, Type type, GameObject owner)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f))
                    {
                        FillField(target, f, owner);
                    }
                }
            }
        }

        static void FillField(object target, FieldInfo f, GameObject owner)
        {
            Type ft = f.FieldType;
            object value = f.GetValue(target);
            if (ft == typeof(string))
            {
                if (value == null)
                {
                    f.SetValue(target, "");
                }
                return;
            }
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (value == null)
                {
                    f.SetValue(target, Make(ft, f.Name, owner, true));
                }
                return;
            }
            Type elem = ElementType(ft);
            if (elem != null)
            {
                bool objects = typeof(Object).IsAssignableFrom(elem);
                // an array the script gives a length (new GameObject[10]) keeps it; its empty entries are filled
                IList given = value as IList;
                // A GameObject[3] whose entry 1 is null keeps its length of 3: entries 0 and 2
                // stay, and only entry 1 gets a new child, named after the field plus "1". A
                // non-empty List is left as is, even if it holds nulls.
                if (given != null && given.Count > 0 && (!objects || !ft.IsArray || Array.IndexOf((Array)given, null) < 0))
                {
                    return;
                }
                int n;
                if (!objects)
                {
                    n = 0;
                }
                else if (given != null && given.Count > 0)
                {
                    n = given.Count;
                }
                else if (!Lengths.TryGetValue(f.Name, out n))
                {
                    n = ArrayLength;
                }
                IList list = ft.IsArray ? (IList)Array.CreateInstance(elem, n) : (IList)Activator.CreateInstance(ft);
                for (int i = 0; i < n; i++)
                {
                    object item = given != null && i < given.Count && given[i] != null ? given[i] : Make(elem, f.Name + i, owner, false);
                    if (ft.IsArray)
                    {
                        list[i] = item;
                    }
                    else
                    {
                        list.Add(item);
                    }
                }
                if (n > 0 || value == null)
                {
                    f.SetValue(target, list);
                }
                return;
            }
            if (IsSerializableClass(ft))
            {
                if (value == null)
                {
                    value = Activator.CreateInstance(ft, true);
                    f.SetValue(target, value);
                }
                FillFields(value, ft, owner);
            }
        }

        // A blank of that type: a child object for GameObjects and components, a blank asset otherwise.
        static object Make(Type t, string name, GameObject owner, bool reuse)
        {
            if (t == typeof(GameObject))
            {
                return MakeChild(name, owner);
            }
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (typeof(Transform).IsAssignableFrom(t))
                {
                    return MakeChild(name, owner).m_Transform;
                }
                if (t.IsAbstract)
                {
                    return null;
                }
                bool script = IsScript(t);
                if (script && reuse)
                {
                    // A single script field reuses any existing instance in the scene, inactive
                    // ones included. Array and list entries always get a new child.
                    foreach (Component existing in Lifecycle.FindComponents(t, true))
                    {
                        return existing;
                    }
                }
                GameObject child = MakeChild(name, owner);
                if (script)
                {
                    child.m_ActiveSelf = false;   // like a scene's closed popups: opened by the code
                }
                return child.AddComponent(t);
            }
            if (t.IsAbstract || t == typeof(Object))
            {
                return null;
            }
            Object blank = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
            blank.name = name;
            return blank;
        }
    }
}
