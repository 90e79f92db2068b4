// Stand-in for Unity's SceneManager (engine not available here): scenes are the root builders the Player registered.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        static string activeScene = "";

        public static Scene GetActiveScene()
        {
            return new Scene(activeScene);
        }

        public static void LoadScene(string sceneName)
        {
            AsyncOperation op = Request(sceneName);
            if (op != null)
            {
                // A plain load replaces any load still waiting; it happens at the next frame.
                pending.Clear();
                op.progress = 0.9f;
                pending.Add(op);
            }
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = Request(sceneName);
            if (op != null)
            {
                pending.Add(op);
            }
            return op;
        }

        static AsyncOperation Request(string sceneName)
        {
            if (sceneName == null || !scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.sceneName = sceneName;
            return op;
        }

        // Called by Host.Step: progress reaches 0.9 one frame after the request; the load follows once activation is allowed.
        internal static void RunPending()
        {
            if (pending.Count == 0)
            {
                return;
            }
            AsyncOperation op = pending[0];
            if (op.progress < 0.9f)
            {
                op.progress = 0.9f;
                return;
            }
            if (!op.allowSceneActivation)
            {
                return;
            }
            pending.RemoveAt(0);
            Load(op.sceneName);
            op.progress = 1f;
            op.isDone = true;
        }

        // Destroys every object not kept by DontDestroyOnLoad, then builds the new scene's roots.
        internal static void Load(string sceneName)
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.m_Destroyed && !go.isAsset && !go.keepOnLoad && ReferenceEquals(go.m_Transform.m_Parent, null))
                {
                    Lifecycle.DestroyNow(go);
                }
            }
            activeScene = sceneName;
            Lifecycle.building = true;
            try
            {
                scenes[sceneName]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                // Placeholders are wired after all roots exist (a placeholder may reuse a later root's script).
                for (int i = 0; i < Lifecycle.pending.Count; i++)
                {
                    Placeholders.Fill(Lifecycle.pending[i]);
                }
                Lifecycle.pending.Clear();
                Lifecycle.building = false;
            }
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go.m_Destroyed && !go.isAsset && ReferenceEquals(go.m_Transform.m_Parent, null))
                {
                    Lifecycle.SyncTree(go);
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            activeScene = "";
        }
    }
}
