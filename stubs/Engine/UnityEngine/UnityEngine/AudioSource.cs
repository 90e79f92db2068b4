// Stand-in for Unity's AudioSource (engine not available here): holds its settings, makes no sound.
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float m_Volume = 1f;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            // Stays true until Stop, while Unity clears it when an unlooped clip ends.
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
