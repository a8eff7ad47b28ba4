/*
 * Drives a live webcam preview and captures a still frame. CameraSkreen toggles the static
 * WebCamTexture between playing and stopped, and while it plays, Update reassigns it as this
 * renderer's texture each frame. ScreenShot copies the frame into SelectPhoto.UsingImage and
 * pauses the camera. After a one-second wait, it restores the start position and calls the
 * controller's IInit ScenInit and ButtonToPos.
 */
using UnityEngine;
using System.Collections;

public class C_Photo : MonoBehaviour
{
		public static WebCamTexture wct;
		public MonoBehaviour gameController;
		private Vector3 startPos;
		private delegate void Vidio(); 
		private Vidio vidio;
		private bool PressState = false;
		private bool block = false;

		private SpriteRenderer sp = new SpriteRenderer();
		void Start ()
		{
				wct = new WebCamTexture (new WebCamTexture ().deviceName);
				startPos = this.transform.position;
		}

		void Update ()
		{
				if (vidio != null)
						vidio (); 
		}

		public void CameraSkreen ()
		{
				if (wct) {
						if (PressState) {
								print ("stopVidio");
								PressState = false;
								wct.Stop ();
								vidio = null;
						} else {
								print ("start vidio");
								PressState = true;
								wct.Play ();

								vidio = StertVidio;
						}
				}
		}

		private void StertVidio ()
		{
				this.GetComponent<Renderer> ().material.mainTexture = wct;
		}

		public IEnumerator ScreenShot ()
		{
				if(!block){
						print (wct.height);
						print (wct.width);
						// block makes overlapping ScreenShot runs do nothing until the current run
						// finishes.
						block = true;
						Texture2D t2d = new Texture2D (wct.width, wct.height);
						t2d.SetPixels (wct.GetPixels ());
		
						t2d.Apply ();
						Assets.scripts.MainMenu.SelectPhoto.UsingImage = t2d;
			
						wct.Pause ();
						yield return new WaitForSeconds (1f);
						this.transform.position = startPos;
						(gameController as Assets.scripts.All.IInit).ScenInit ();
			
						StartCoroutine ((gameController as Assets.scripts.All.IInit).ButtonToPos ());
						PressState = false;
						block = false;
				}
		}
}
