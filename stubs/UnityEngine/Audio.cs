// Stand-in for the engine's audio (AudioClip, AudioSource, the UnityEngine.Audio namespace): not the engine.
// No sound is made; a source plays for its clip's length in unscaled time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        float sourceVolume = 1;
        bool playing, paused;
        double startedAt, pausedAt;

        public AudioClip clip;
        public float volume { get => sourceVolume; set => sourceVolume = Mathf.Clamp(value, 0, 1); }

        /// <summary>True from Play until the clip's length has passed, false while paused or stopped.</summary>
        public bool isPlaying => playing && !paused && clip != null && Time.unscaledTime - startedAt < clip.length;

        public void Play()
        {
            playing = clip != null;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop() => playing = paused = false;

        public void Pause()
        {
            if (!isPlaying) return;
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            startedAt += Time.unscaledTime - pausedAt;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
