/*
 * Plays voice clips through one AudioSource, loading each from Resources under Sounds, then the
 * language folder, then m and the index; Instance gives access after Awake. f_PlaySeveralSound
 * chains clips one after another through f_PlayStack. f_PlaySound and f_PlaySoundAtRange pick a
 * single clip at random and set isBreak, which stops a running chain before its next clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance;
    private AudioSource _audio;
    private string _lang;
    private bool isBreak;

	// Use this for initialization
	void Awake ()
	{ 
        Instance = this;
        _audio = GetComponent<AudioSource>();
	    // Every path uses this folder, e.g. index 12 loads Sounds/ru/m12.
	    _lang = "ru";
	}

    public void f_PlaySeveralSound(int[] soundIndexes)
    {
        // A stack plays on until a single sound breaks it: clear the break of an earlier sound.
        isBreak = false;
        var sounds = new List<AudioClip>();
        for (var i = 0; i < soundIndexes.Length; ++i)
        {
            sounds.Add(Resources.Load("Sounds/" + _lang + "/m" + soundIndexes[i]) as AudioClip);
        }
        StartCoroutine(f_PlayStack(sounds, 0));
    }

    private IEnumerator f_PlayStack(List<AudioClip> clips, int index)
    {
        _audio.clip = clips[index];
        _audio.Play();
        // Waits the clip's length plus 0.3 s before the next clip, e.g. 2.3 s for a 2 s clip.
        yield return new WaitForSeconds(_audio.clip.length + 0.3f);

        if (clips.Count - 1 == index)
        {
            yield break;
        }
        // isBreak is checked only after the wait, so a single sound started in the meantime ends
        // the chain here.
        if (!isBreak)
        {
            StartCoroutine(f_PlayStack(clips, ++index));
            isBreak = false;
        }
    }
    public void f_PlaySound(int[] soundIndexes, bool loop = false, float period = 0)
    {
        isBreak = true;
        var i = UnityEngine.Random.Range(0, soundIndexes.Length);
        _audio.clip = Resources.Load("Sounds/" + _lang + "/m" + soundIndexes[i]) as AudioClip;
        if (loop)
        {
            StartCoroutine(f_RepeatableSound(period, soundIndexes));
        }else
        {
            StartCoroutine(f_NonRepeatableSound(period));
        }
    }
    public void f_PlaySoundAtRange(int firstIndex, int lastIndex)
    {      
        isBreak = true;
        // Random.Range with ints excludes its upper bound, hence the + 1: firstIndex 3 and
        // lastIndex 5 can pick 3, 4 or 5.
        var i = UnityEngine.Random.Range(firstIndex, lastIndex + 1);
        _audio.clip = Resources.Load("Sounds/" + _lang + "/m" + i) as AudioClip;
        StartCoroutine(f_NonRepeatableSound());
    }
    /// <summary>
    /// Each pass waits for period, plays a new random pick and starts the next pass.
    /// </summary>
    private IEnumerator f_RepeatableSound(float period, int[] soundIndexes)
    {
        yield return new WaitForSeconds(period);
        int r = UnityEngine.Random.Range(0, soundIndexes.Length);
        _audio.clip = Resources.Load("Sounds/" + _lang + "/m" + soundIndexes[r]) as AudioClip;
        _audio.Play();
        StartCoroutine(f_RepeatableSound(period, soundIndexes));
    }

    private IEnumerator f_NonRepeatableSound(float period=0)
    {
        yield return new WaitForSeconds(period);
        _audio.Play();
    }
}
