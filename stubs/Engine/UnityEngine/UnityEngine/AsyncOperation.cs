// Stand-in for Unity's AsyncOperation (engine not available here): a scene load that SceneManager finishes.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;

        public AsyncOperation()
        {
            allowSceneActivation = true;
        }

        public bool allowSceneActivation { get; set; }
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
