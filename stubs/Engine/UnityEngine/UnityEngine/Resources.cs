// Stand-in for Unity's Resources (engine not available here): no assets ship, so a load answers with a blank
// of the asked type; a GameObject is a prefab template named after the path's last part (Instantiate clones it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && !Object.IsNull(asset))
            {
                return asset;
            }
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Type t = systemTypeInstance;
            if (t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                GameObject prefab = new GameObject(name);
                prefab.isAsset = true;
                prefab.isPlaceholder = true;
                asset = t == typeof(Object) || t == typeof(GameObject) ? prefab : (Object)prefab.GetComponent(t);
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                asset = ScriptableObject.CreateInstance(t);
            }
            else if (!t.IsAbstract)
            {
                asset = (Object)Activator.CreateInstance(t, true);
            }
            else
            {
                return null;
            }
            asset.name = name;
            loaded[key] = asset;
            return asset;
        }

        internal static void Clear()
        {
            loaded.Clear();
        }
    }
}
