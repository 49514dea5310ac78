// Stand-in for the Unity engine (UnityEngine): audio as timing only, no sound. A clip "plays" for its
// length of unscaled game time from Play; a looping clip plays until Stop.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool _playing;
        float _start;   // Time.unscaledTime of the last Play

        public bool isPlaying
        {
            get { return _playing && isActiveAndEnabled && (loop || Time.unscaledTime - _start < clip.length); }
        }

        public void Play()
        {
            if (clip == null) return;
            _playing = true;
            _start = Time.unscaledTime;
        }

        public void Stop() { _playing = false; }
    }
}
