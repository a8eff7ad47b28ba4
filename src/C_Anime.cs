/*
 * Gives every child rigidbody of an effect object a random velocity, caps their speed on each
 * physics step, and destroys the whole object after lifetime seconds.
 */
using System.Collections;
using UnityEngine;

public class C_Anime : MonoBehaviour
{
    public float lifetime = 1f;
    public float maxSpeed = 20000f;

    void Start()
    {
        StartCoroutine("f_Effect");
    }

    void Update()
    {
    }

    IEnumerator f_Effect()
    {
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            // Integer Random.Range excludes its maximum, so the x speed is -5 to 4 and the y speed
            // is 2 to 4; every child needs a Rigidbody.
            transform.GetChild(i).gameObject.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-5, 5), Random.Range(2, 5), 0f);
        }
        yield return new WaitForSeconds(lifetime);

        Destroy(transform.gameObject);
    }

    void FixedUpdate()
    {
        for (int i = 0; i < transform.GetChildCount(); i++)
        {
            if (transform.GetChild(i).gameObject.GetComponent<Rigidbody>().velocity.magnitude > maxSpeed)
            {
                // A velocity above maxSpeed is rescaled to exactly maxSpeed in the same direction.
                transform.GetChild(i).gameObject.GetComponent<Rigidbody>().velocity = transform.GetChild(i).gameObject.GetComponent<Rigidbody>().velocity.normalized * maxSpeed;
            }
        }
    }
}
