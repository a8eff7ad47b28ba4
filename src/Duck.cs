/*
 * Exposes Kra, which plays the assigned AudioSource.
 */
using UnityEngine;

public class Duck : MonoBehaviour {
	public AudioSource AudioSource;

	public void Kra()
	{
		AudioSource.Play();
	}

}
