using UnityEngine;
using System.Collections.Generic;

public class C_FotoView : MonoBehaviour
{
		public List<GameObject> ml_ramka = new List<GameObject> ();

		// Use this for initialization
		void Start ()
		{
				f_Random_Ramka ();
		}

		/// <summary>
		/// Shows one frame picked at random; the rest keep their scene state, so they are expected
		/// to start inactive.
		/// </summary>
		private void f_Random_Ramka ()
		{
				int r = UnityEngine.Random.Range (0, ml_ramka.Count);
				ml_ramka [r].SetActive (true);
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
}
