// Stand-in for Stan's Assets' SA.Common.Pattern.Singleton (the plug-in is not available here): finds or makes the one component of its type.
using UnityEngine;

namespace SA.Common.Pattern
{
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = UnityEngine.Object.FindObjectOfType(typeof(T)) as T;
                    if (instance == null)
                    {
                        GameObject holder = new GameObject(typeof(T).Name);
                        UnityEngine.Object.DontDestroyOnLoad(holder);
                        instance = holder.AddComponent(typeof(T)) as T;
                    }
                }
                return instance;
            }
        }
    }
}
