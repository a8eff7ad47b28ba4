/*
 * Holds the levels controller's swipe flag true from touch-down to touch-up, and reports every
 * touch as handled.
 */
using UnityEngine;

public class ButtonGame:InputBase 
{
    public int number;

    public override bool OnTouchDown (UnityEngine.Vector2 point) {
        LevelsController.Instance.RadioSwipe = true;
		return true;
	}
    public override bool OnTouchUp (UnityEngine.Vector2 point) {
        LevelsController.Instance.RadioSwipe = false;
        return true;
    }
}
