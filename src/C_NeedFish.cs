/*
 * Plays a two-stage rotation of the side transforms when f_CatchYes is called. The sides first
 * turn closed, then a sound plays and the photo view appears. They then turn back to 50 degrees,
 * and the parent is hidden.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_NeedFish : MonoBehaviour
{
		public GameObject mv_FotoView;
		public Transform m_transFotoParent;
		public List<Transform> ml_foroSides = new List<Transform> ();
	
	// Use this for initialization
		void Start ()
		{
				ResetSide (50f);
		
		}

		void ResetSide (float _angleZ)
		{
				for (int i = 0; i < ml_foroSides.Count; i++) {
						ml_foroSides [i].rotation = Quaternion.Euler (new Vector3 (0, 0, _angleZ));
				}
		}

		public void f_CatchYes ()
		{
				m_transFotoParent.gameObject.SetActive (true);	
				StartCoroutine (ClickSize ());
		}

		IEnumerator ClickSize ()
		{
				// Rotating about Vector3.back lowers z from 50 until it wraps past 0 to just under
				// 360. That is about 50 degrees, or 0.26 s at 189 degrees per second.
				while (ml_foroSides[5].rotation.eulerAngles.z < 350f) {
						for (int i = 0; i < ml_foroSides.Count; i++) {
								ml_foroSides [i].Rotate (Vector3.back, Time.deltaTime * 189f);
						}
						yield return null;
				}
				SoundController.Instance.f_PlaySound (new int[] { 6 }, false, 0f);
				ResetSide (0f);
				mv_FotoView.SetActive (true);//показывается фотки
				yield return new WaitForSeconds (0.113f);
				mv_FotoView.GetComponent<AudioSource> ().Play ();
				mv_FotoView.transform.GetChild (0).GetComponent<SpriteRenderer> ().sortingOrder = -3;
				// Rotating about Vector3.forward raises z from 0 back to 50. Index 5 is checked,
				// so at least six sides are required.
				while (ml_foroSides[5].rotation.eulerAngles.z < 50f) {
						for (int i = 0; i < ml_foroSides.Count; i++) {
								ml_foroSides [i].Rotate (Vector3.forward, Time.deltaTime * 189f);
						}
						yield return null;
				}
				m_transFotoParent.gameObject.SetActive (false);
			
		}
}
