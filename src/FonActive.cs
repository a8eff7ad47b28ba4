/*
 * Sets the contour controller's touch flag on press and clears it on release, when a controller
 * exists; both handlers report the touch as handled.
 */
using UnityEngine;

public class FonActive : InputBase
{
    public override bool OnTouchUp(Vector2 point)
    {
        if (Contours.Instance != null)
        {
            Contours.Instance.ActiveTouch = false;
        }
        return true;
    }
    public override bool OnTouchDown(Vector2 point)
    {
        if (Contours.Instance != null)
        {
            Contours.Instance.ActiveTouch = true;
        }
        return true;
    }
}
