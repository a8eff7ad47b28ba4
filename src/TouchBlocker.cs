/*
 * Reports every touch-down as handled by returning true.
 */
using UnityEngine;

public class TouchBlocker : InputBase
{
	public override bool OnTouchDown( Vector2 point)
	{
		return true;
	}
}
