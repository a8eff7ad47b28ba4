using UnityEngine;

public class C_InterfaceButton : MonoBehaviour
{
		public C_FotoEnum.interfac butt;
		public Vector3 sc = new Vector3 (0.3f, 0.3f, 1f);

		// Use this for initialization
		void Start ()
		{
		
		}
		
		// Update is called once per frame
		void Update ()
		{
				// Reapplied every frame so the scale stays at sc whatever else changes it.
				this.transform.localScale = sc;
		}
}
