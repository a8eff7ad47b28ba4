/*
 * Spawns a burst of copies of the first child, launches them one at a time through their
 * Rigidbodies, and destroys the whole object lifetime seconds after the last launch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_AnimeBubble : MonoBehaviour
{

    public float lifetime = 3;

    public List<Color> colors=new List<Color>();

	// Use this for initialization
	void Start ()
	{

	  // Integer Random.Range excludes its maximum, so 10 to 29 copies are made.
	  int count=Random.Range(10,30);

	   for (int i = 0; i < count; i++)
	   {
	       GameObject bable= Instantiate(transform.GetChild(0).gameObject, transform.localPosition, transform.GetChild(0).gameObject.transform.rotation) as GameObject;

	       bable.transform.parent = transform;

	       var scale = Random.Range(0.6f, 1.5f);

	       bable.transform.localScale= new Vector3(scale,scale,0);

	       var color = new Color(Random.Range(0f,1f),Random.Range(0.5f,0.75f),Random.Range(0f,0.3f),Random.Range(0.5f,1f));

	       // Keeps the template's RGB and randomizes only alpha between 0.5 and 1.
	       bable.GetComponent<SpriteRenderer>().color = new Vector4(bable.GetComponent<SpriteRenderer>().color.r,bable.GetComponent<SpriteRenderer>().color.g,bable.GetComponent<SpriteRenderer>().color.b,Random.Range(0.5f,1f));
	       bable.tag = "animeb";

	   }

	    StartCoroutine("f_Effect");

	}

    IEnumerator f_Effect()
    {
        // Every child, including the template at index 0, needs a Rigidbody; with 20 copies the
        // 0.1 s steps take about 2.1 s before the lifetime wait starts.
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            transform.GetChild(i).gameObject.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-3f, 3f), 2, 0);
            yield return new WaitForSeconds(0.1f);
        }
      

        yield return new WaitForSeconds(lifetime);
        Destroy(transform.gameObject);
    }
}
