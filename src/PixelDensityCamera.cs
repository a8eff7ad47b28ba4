/*
 * Keeps the orthographic camera sized so that a world unit spans pixelsToUnits pixels.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PixelDensityCamera : MonoBehaviour {

	public float pixelsToUnits = 100;
		
	void Update()
	{  
		// Half the screen height in units. For example, 1080 divided by 100 and then by 2 gives
		// 5.4.
		GetComponent<Camera>().orthographicSize = Screen.height/pixelsToUnits/2;
	}
}
