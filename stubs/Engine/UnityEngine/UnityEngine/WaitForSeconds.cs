// Stand-in for Unity's WaitForSeconds (engine not available here); the runner keeps the end time, so an instance may be reused.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
