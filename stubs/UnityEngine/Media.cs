// Stand-in for the engine's sound, animation and particles (UnityEngine): they keep their state
// (playing, speed, parameters) for a look; there is no sound device and no simulation. A sound
// that starts is printed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute, playOnAwake;
        float startedAt = -1f;
        bool playing;

        public bool isPlaying { get { return playing && (loop || clip == null || Time.time < startedAt + clip.length); } }
        public float time { get { return isPlaying ? Time.time - startedAt : 0f; } }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
            Engine.Report("sound: " + (clip == null ? "(no clip)" : clip.name) + " [" + name + "]" + (AudioListener.volume == 0f || mute ? " (muted)" : ""));
        }
        public void PlayOneShot(AudioClip c) { var old = clip; clip = c; Play(); clip = old; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state = "";

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) ? (int)v : 0; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        public void Play(string stateName) { state = stateName; }
    }

    /// <summary>The old engine's particle record.</summary>
    public struct Particle
    {
        public Vector3 position, velocity;
        public float size, energy, startEnergy, rotation;
        public Color color;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool loop = true;
        public float duration = 1f, startLifetime = 1f, startSpeed = 1f, startSize = 1f, playbackSpeed = 1f;
        public Color startColor = Color.white;
        public bool isPlaying { get { return playing; } }
        public bool isStopped { get { return !playing; } }
        public int particleCount { get; private set; }
        public void Play() { playing = true; }
        public void Play(bool withChildren) { Play(); }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { playing = false; }
        public void Clear() { particleCount = 0; }
        public void Emit(int count) { particleCount += count; }
    }
}
