using UnityEngine;

public class C_Item : MonoBehaviour
{
        public int Id;
		// Use this for initialization
		void Start ()
		{
		
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
}
