/*
 * Every instance reacts to each press. It shrinks to 90% on x and y when a press lands on any
 * C_Press object with the same tag, and returns to its recorded scale on release. Both 3D and 2D
 * raycasts are tried.
 */
using UnityEngine;
public class C_Press : MonoBehaviour
{

    Vector3 scale;
    Vector3 start_scale;
	void Start ()
	{

	    
	}
	
	
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            start_scale = transform.localScale;
            // Example: scale (2, 2, 1) becomes (1.8, 1.8, 1); z is kept.
            scale=new Vector3(transform.localScale.x - (transform.localScale.x*0.1f), transform.localScale.y - (transform.localScale.y*0.1f), transform.localScale.z);
            
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 500.0f))
            {
                // The match is by tag, not identity, so all C_Press objects sharing the tapped
                // one's tag shrink together.
                if ((hit.collider.gameObject.GetComponent<C_Press>()) && (hit.collider.gameObject.tag==transform.gameObject.tag))
                {
                    
                    transform.localScale =scale;
                }
            }

            RaycastHit2D hit2 = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit2.collider != null)
            {
                if ((hit2.collider.gameObject.GetComponent<C_Press>())  && (hit2.collider.gameObject.tag==transform.gameObject.tag))
                {
                    
                    transform.localScale = scale;
                }
            }
        }
        if (Input.GetMouseButtonUp(0))
        {


            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // On release the scale is restored when the 3D ray finds a matching object or finds
            // nothing; if it hits some other object, only the 2D check below can restore it.
            if (Physics.Raycast(ray, out hit, 500.0f))
            {
                if ((hit.collider.gameObject.GetComponent<C_Press>()) && (hit.collider.gameObject.tag == transform.gameObject.tag))
                {
                   
                    transform.localScale = start_scale;
                }
            }
            else
            {
                transform.localScale = start_scale;
            }

            // A zero-length 2D ray at the pointer's world point counts only colliders directly
            // under the pointer.
            RaycastHit2D hit2 = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit2.collider != null)
            {
                if ((hit2.collider.gameObject.GetComponent<C_Press>()) && (hit2.collider.gameObject.tag == transform.gameObject.tag))
                {
                    
                    transform.localScale = start_scale;
                }
            }
            else
            {
                transform.localScale = start_scale;
            }


        }
       
    }

    
}
