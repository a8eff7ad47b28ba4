/*
 * Spawns a burst of 10 to 29 copies of the first child, each randomly scaled, tinted and partly
 * transparent. f_Effect then flings every child upward and destroys the object after lifetime
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C_AnimePoint : MonoBehaviour
{
    public float lifetime = 3f;

    public List<Color> colors = new List<Color>();

	// Use this for initialization
	void Start () 
    {
        // The int overload excludes the upper bound, so count is 10 to 29.
        int count = Random.Range(10, 30);
	    for (int i = 0; i < count; i++)
	    {
            GameObject new_point = Instantiate(transform.GetChild(0).gameObject, transform.localPosition, transform.GetChild(0).gameObject.transform.rotation) as GameObject;
            new_point.transform.parent = transform;

            float scale = Random.Range(0.6f, 3.0f);
            new_point.transform.localScale = new Vector3(scale,scale,0);

            // Random.Range(0, 5) picks index 0 to 4, so colors needs at least five entries.
            new_point.GetComponent<SpriteRenderer>().color = colors[Random.Range(0, 5)];
            // Keeps the chosen RGB and replaces only alpha with a value from 0.5 to 1.
            new_point.GetComponent<SpriteRenderer>().color = new Vector4(new_point.GetComponent<SpriteRenderer>().color.r, new_point.GetComponent<SpriteRenderer>().color.g,new_point.GetComponent<SpriteRenderer>().color.b,Random.Range(0.5f, 1.0f));
            new_point.tag = "anime";
            
	    }
        StartCoroutine("f_Effect");
	}

    IEnumerator f_Effect()
    {
        for (int i = 0; i < transform.GetChildCount();i++)
            transform.GetChild(i).gameObject.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-5, 5), Random.Range(5, 10),0);
        yield return new WaitForSeconds(lifetime);
        Destroy(transform.gameObject);
        
	}
}
