// Stand-in for Unity's ParticleSystem (engine not available here): remembers whether it plays, shows nothing.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// This stays false until Play is called, while Unity's play-on-awake default starts a
        /// system playing by itself.
        /// </summary>
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
