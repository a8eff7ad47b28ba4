// Stand-in for the engine's sound, animation and particles (UnityEngine): they keep their state
// (playing, speed, parameters) for a look; there is no sound device and no simulation. A sound
// that starts is printed.
using System.Collections.Generic;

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

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        float startedAt = -1f;
        bool playing;

        public bool isPlaying { get { return playing && (loop || clip == null || Time.time < startedAt + clip.length); } }
        public float time { get { return isPlaying ? Time.time - startedAt : 0f; } }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            Engine.Report("sound: " + (clip == null ? "(no clip)" : clip.name) + " [" + name + "]" + (AudioListener.volume == 0f ? " (muted)" : ""));
        }
        /// <summary>
        /// PlayOneShot here marks the source as playing and restarts its timer against the assigned
        /// clip. In Unity a one-shot leaves the clip that is already playing, and its position,
        /// untouched.
        /// </summary>
        public void PlayOneShot(AudioClip c) { var old = clip; clip = c; Play(); clip = old; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Pause here forgets the position, exactly like Stop. In Unity a paused source keeps its
        /// time so UnPause can resume it.
        /// </summary>
        public void Pause() { playing = false; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>Host: the parameters that were set.</summary>
        public IEnumerable<KeyValuePair<string, object>> All { get { return parameters; } }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
    }

    /// <summary>The old engine's particle record.</summary>
    public struct Particle { }

    public class ParticleSystem : Component
    {
        bool playing;
        public float startLifetime = 1f;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }
}
