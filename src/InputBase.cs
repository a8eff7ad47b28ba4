using UnityEngine;

/// <summary>
/// An object that takes touches from InputManager. Each handler returns true when it has used the
/// touch, so that objects behind it do not get it.
/// </summary>
public class InputBase : MonoBehaviour
{
    public bool focus;

    public virtual bool OnTouchDown(Vector2 point)
    {
        return false;
    }
    public virtual bool OnTouchUp(Vector2 point)
    {
        return false;
    }
    public virtual bool OnTouchMove(Vector2 point)
    {
        return false;
    }
    public virtual bool OnTouchExit(Vector2 point)
    {
        return false;
    }
}
