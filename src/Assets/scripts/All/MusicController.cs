/*
 * Keeps the game's audio sources and clip list alive across scene loads by marking itself
 * DontDestroyOnLoad at start.
 */
using UnityEngine;

namespace Assets.scripts.All
{
    class MusicController : MonoBehaviour
    {
        public AudioSource Music;
        public AudioSource Sound;
        public AudioSource SoundDynamic;
        public AudioSource Voice;
        public AudioClip[] Sounds;
        void Start()
        {
            DontDestroyOnLoad(this);
        }
    }
}
