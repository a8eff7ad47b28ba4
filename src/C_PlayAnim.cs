using UnityEngine;

public class C_PlayAnim : MonoBehaviour
{
		public float period;
		private float time;

		// Use this for initialization
		void Start ()
		{
				time = Time.time;
		}		
		// Update is called once per frame
		void Update ()
		{
		// Sets the drag flag once every period seconds; f_Stop is the only thing that clears it.
		if (time+period<Time.time) {
				transform.GetComponent<Animator>().SetBool("drag", true);
				time = Time.time;
		}
		}
		public void f_Stop(){
				transform.GetComponent<Animator>().SetBool("drag", false);
		}
}
