/*
 * Lerps the object's scale toward a uniform target when it wakes, then sets the shared static play
 * flag once the scale is within 0.01 of that target.
 */
using UnityEngine;
using System.Collections;

public class C_ButtonStart : MonoBehaviour
{
		public static bool play;
		public float speed = 1f;
	
		private float startTime;
		private float distCovered;
		private float fracJourney;
		private float journeyLength;
		public float scale;
		// Use this for initialization
		void Awake ()
		{
				startTime = Time.time;
				journeyLength = Vector3.Distance (this.transform.localScale, new Vector3 (scale, scale, scale));
				StartCoroutine ("f_ScaleButt");
		}
	
		IEnumerator f_ScaleButt ()
		{
				while (Vector3.Distance(this.transform.localScale, new Vector3(scale,scale,scale))>0.01f) {
						distCovered = (Time.time - startTime) * speed;
						// fracJourney grows with elapsed time, and each step lerps from the
						// current scale, so the gap closes faster and faster; once the fraction
						// reaches 1, Lerp lands exactly on the target.
						fracJourney = distCovered / journeyLength;
						this.transform.localScale = Vector3.Lerp (this.transform.localScale, new Vector3 (scale, scale, scale), fracJourney);
						yield return null;
				}
				if (Vector3.Distance(this.transform.localScale, new Vector3(scale,scale,scale))<0.01f){
						play = true;
				}
		}
}
