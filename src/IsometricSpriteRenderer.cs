using UnityEngine;

[ExecuteInEditMode]
public class IsometricSpriteRenderer : MonoBehaviour
{
	// Update is called once per frame
	void Update ()
	{
		// Lower objects draw on top: y = 1.5 gives order -15, y = -2 gives 20; fractions below 0.1
		// are lost by the int cast.
		GetComponent<Renderer>().sortingOrder = (int)(transform.position.y * -10);
	}
}
