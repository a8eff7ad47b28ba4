/*
 * Sets the orthographic size every frame, in the editor too, so targetWidth pixels span the screen
 * width.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleWidthCamera : MonoBehaviour
{
	public int targetWidth = 640;
	public float pixelsToUnits = 100;
	
	void Update ()
	{
		int pixelHeight = Mathf.RoundToInt(((float)targetWidth / Screen.width) * Screen.height);
		GetComponent<Camera>().orthographicSize = (pixelHeight / pixelsToUnits) / 2;
	}
}
