/*
 * Toggles all game audio on and off through AudioListener.volume and swaps the button sprite to
 * match; the state starts on and is not saved.
 */
using UnityEngine;

public class C_SoundCheck : MonoBehaviour {
	
	public SpriteRenderer ms_SpriteRenderer;
	public Sprite ms_On;
	public Sprite ms_Off;
	bool sound = true;

	void Start () {
	
	}

	public void f_soundCheck()
	{
		sound = sound ? false: true; 
		if (sound) {
			AudioListener.volume = 1;
			ms_SpriteRenderer.sprite = ms_On;
		}

		if (!sound) {
			ms_SpriteRenderer.sprite = ms_Off;
			AudioListener.volume =0;}
	}
}
