/*
 * Randomizes the assigned animator's playback speed once at start, by a factor from 0.5 to 1.5.
 */
using UnityEngine;

namespace Assets.scripts
{
    class Jump : MonoBehaviour
    {
        public Animator Animator;
		// Use this for initialization
		void Start ()
		{
		    Animator.speed *= UnityEngine.Random.Range(0.5f, 1.5f);
		}
	}
}
