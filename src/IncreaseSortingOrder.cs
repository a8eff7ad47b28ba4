/*
 * Each instance that starts raises a shared offset by 1000 and adds it to its child renderers'
 * sorting orders, so instances that start later sort higher.
 */
using UnityEngine;

public class IncreaseSortingOrder : MonoBehaviour
{
    private static int renderOrderOffset = 0;

	// Use this for initialization
	void Start ()
    {
        renderOrderOffset += 1000;
	    Renderer[] renderers = GetComponentsInChildren<Renderer>();
	    foreach (Renderer r in renderers)
	    {
	        r.sortingOrder += renderOrderOffset;
	    }
	}
}
