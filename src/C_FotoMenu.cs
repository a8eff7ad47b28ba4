/*
 * Runs the photo-game menu. At start it sets up the ad banner, analytics and one of four
 * background melodies, then applies any pending unlock. Another scene calls f_SetLoadParams before
 * this scene loads, and Start sees the static flag and opens that many more parts. Each frame,
 * Update polls input: taps route to the three game modes or back to the main menu, and a held
 * press suppresses the timed halo pulse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class C_FotoMenu : MonoBehaviour
{
		private bool click = false;
		public GameObject mv_fon_melody;
		private float time;
		public float period = 5f;
		public List<GameObject> ml_ButtonOreol = new List<GameObject> ();
		/// <summary>
		/// Holds the indices of the most recently pulsed halos, kept at no more than two, so a new
		/// pulse never repeats either of the last two.
		/// </summary>
		private List<int> ml_AlreadyEff = new List<int> ();
		public static int maxOpenLevels = 3; 
		public List<GameObject> ml_PartsForOpen = new List<GameObject> ();
		/// <summary>
		/// These fields are static so that the unlock request survives the scene load that creates
		/// this menu.
		/// </summary>
		private static bool load;
		private static int partForLoad;

		void Start ()
		{
				ManagerGoogle.Instance.RepositionBanner (AdmobAd.AdLayout.Bottom_Centered);
				GoogleAnalytics.Instance.LogScreen ("foto_menu");
				mv_fon_melody.GetComponents<AudioSource> ()[UnityEngine.Random.Range (0, 4)].Play ();
				time = Time.time;
				SoundController.Instance.f_PlaySound (new int[] { 4 }, false, 0f);
				if (load) {
						f_Load ();
				}
		}

		public void f_Load ()
		{
				// Opens parts from the stored count onward. For example, with 3 open and
				// partForLoad 2, indices 3 and 4 get their collider enabled and full opacity, and
				// the count becomes 5.
				for (int i = PlayerPrefs.GetInt ("FotoLevelsOpen"); i < PlayerPrefs.GetInt ("FotoLevelsOpen") + partForLoad; i++) {
						ml_PartsForOpen [i].GetComponent<BoxCollider2D> ().enabled = true;
						ml_PartsForOpen [i].GetComponent<SpriteRenderer> ().color = new Color (1f, 1f, 1f, 1f);
				}
				PlayerPrefs.SetInt ("FotoLevelsOpen", PlayerPrefs.GetInt ("FotoLevelsOpen") + partForLoad);
				load = false;
		}

		void Update ()
		{
				f_ButtonController ();
				// Starts a halo pulse every period seconds (5 by default) while nothing is
				// pressed, and resetting time restarts the wait.
				if (click == false && time + period < Time.time) {
						StartCoroutine (f_Effect ());
						time = Time.time;
				}
		}

		public static void f_SetLoadParams (int b)
		{
				partForLoad = b;
				load = true;
		}


		/// <summary>
		/// Fades the chosen halo in and out twice, in 0.05-second steps of 0.05 alpha, which is
		/// about two seconds per cycle.
		/// </summary>
		public IEnumerator f_Effect ()
		{
				int r = UnityEngine.Random.Range (0, ml_ButtonOreol.Count);
				while (ml_AlreadyEff.Contains (r)) {
						r = UnityEngine.Random.Range (0, ml_ButtonOreol.Count);
				}
				ml_AlreadyEff.Add (r);
				if (ml_AlreadyEff.Count == 3) {
						ml_AlreadyEff.RemoveAt (0);
				}

				for (int i = 0; i < 2; i++) {
						ml_ButtonOreol [r].SetActive (true);
						ml_ButtonOreol [r].GetComponent<SpriteRenderer> ().color = new Vector4 (1f, 1f, 1f, 0f);
						for (float j = 0f; j < 1f; j+= 0.05f) {
								ml_ButtonOreol [r].GetComponent<SpriteRenderer> ().color = new Vector4 (1f, 1f, 1f, j);
								yield return new WaitForSeconds (0.05f);
						}
						for (float j = 1f; j > 0; j-= 0.05f) {
								ml_ButtonOreol [r].GetComponent<SpriteRenderer> ().color = new Vector4 (1f, 1f, 1f, j);
								yield return new WaitForSeconds (0.05f);
						}
						// Restores full alpha before hiding the halo, so that a press-time
						// SetActive(true) shows it opaque.
						ml_ButtonOreol [r].GetComponent<SpriteRenderer> ().color = new Vector4 (1f, 1f, 1f, 1f);
						ml_ButtonOreol [r].SetActive (false);
				}
		}

		void f_ButtonController ()
		{
				// Escape, which Unity also reports for the Android back button, shows a fullscreen
				// ad and returns to mainmenu.
				if (Input.GetKey (KeyCode.Escape)) {
						ManagerGoogle.Instance.ShowFullscreenBanner ();
						Application.LoadLevel ("mainmenu");
				}
				// On release, the code plays one of the hit object's first two sounds. For a mode
				// button it shows an ad, stores mode 1, 2 or 3 and loads fotogame; after that, all
				// halos are hidden.
				if (Input.GetMouseButtonUp (0)) {
						click = false;
						var hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
						if (hit.collider != null) {
								hit.collider.GetComponents<AudioSource> () [UnityEngine.Random.Range (0, 2)].Play ();
								switch (hit.collider.gameObject.GetComponent<C_FotoButton> ().button) {
								case C_FotoEnum.mode.one:
										ManagerGoogle.Instance.ShowFullscreenBanner ();
										C_FotoGameContr.f_SetIDMode (1);
										Application.LoadLevel ("fotogame");
										break;
								case C_FotoEnum.mode.two:
										ManagerGoogle.Instance.ShowFullscreenBanner ();
										C_FotoGameContr.f_SetIDMode (2);
										Application.LoadLevel ("fotogame");
										break;
								case C_FotoEnum.mode.three:
										ManagerGoogle.Instance.ShowFullscreenBanner ();
										C_FotoGameContr.f_SetIDMode (3);
										Application.LoadLevel ("fotogame");
										break;
								}
						}
						foreach (GameObject Obj in ml_ButtonOreol) {
								Obj.SetActive (false);
						}
				}
				// While the press is held, only the pressed mode button's halo is shown, and an
				// exit-tagged object instead leaves for mainmenu.
				if (Input.GetMouseButton (0)) {
						click = true;
						var hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
						if (hit.collider != null) {
								if (hit.collider.tag == "exit") {
										ManagerGoogle.Instance.ShowFullscreenBanner ();
										hit.collider.gameObject.GetComponent<AudioSource> ().Play ();
										Application.LoadLevel ("mainmenu");
								}
								if (hit.collider.tag != "exit") {
										switch (hit.collider.gameObject.GetComponent<C_FotoButton> ().button) {
										case C_FotoEnum.mode.one:
												ml_ButtonOreol [0].SetActive (true);
												ml_ButtonOreol [1].SetActive (false);
												ml_ButtonOreol [2].SetActive (false);
												break;
										case C_FotoEnum.mode.two:
												ml_ButtonOreol [1].SetActive (true);
												ml_ButtonOreol [0].SetActive (false);
												ml_ButtonOreol [2].SetActive (false);
												break;
										case C_FotoEnum.mode.three:
												ml_ButtonOreol [2].SetActive (true);
												ml_ButtonOreol [1].SetActive (false);
												ml_ButtonOreol [0].SetActive (false);
												break;
										}
								} else {
										foreach (GameObject Obj in ml_ButtonOreol) {
												Obj.SetActive (false);
										}
								}

						}
				}
		}
}
