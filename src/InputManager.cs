using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands the pointer's press, move and release, in world coordinates, to the InputBase objects
/// whose enabled 2D collider holds the point, nearest first (smallest z), until one of them uses
/// it. The focused object gets moves and the release wherever the pointer is.
/// </summary>
public class InputManager : MonoBehaviour
{
    private static InputManager instance;
    private InputBase focused;
    private List<InputBase> under = new List<InputBase>();
    private bool pressed;
    private Vector2 lastPoint;

    /// <summary>
    /// Made on first use in a scene; one destroyed with an earlier scene is replaced.
    /// </summary>
    public static InputManager Instance
    {
        get
        {
            if (instance == null)
            {
                InputManager[] found = FindObjectsOfType<InputManager>();
                instance = found.Length > 0 ? found[0] : new GameObject("InputManager").AddComponent<InputManager>();
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance == null) instance = this;
    }

    public void Init()
    {
        focused = null;
        under.Clear();
        pressed = false;
    }

    public void SetFocus(InputBase target)
    {
        focused = target;
    }
    public void RemoveFocus(InputBase target)
    {
        if (focused == target) focused = null;
    }

    public Vector2 GetTouchPosition()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }

    public void Process()
    {
        Vector2 point = GetTouchPosition();
        if (Input.GetMouseButtonDown(0))
        {
            pressed = true;
            lastPoint = point;
            under = Under(point);
            Send(under, null, target => target.OnTouchDown(point));
        }
        else if (pressed && Input.GetMouseButton(0) && point != lastPoint)
        {
            lastPoint = point;
            List<InputBase> now = Under(point);
            foreach (InputBase target in under)
            {
                if (target != null && target != focused && !now.Contains(target)) target.OnTouchExit(point);
            }
            under = now;
            Send(under, focused, target => target.OnTouchMove(point));
        }
        if (pressed && Input.GetMouseButtonUp(0))
        {
            pressed = false;
            Send(Under(point), focused, target => target.OnTouchUp(point));
            focused = null;
            under.Clear();
        }
    }

    // The focused object always gets the call; the others in turn until one returns true.
    private void Send(List<InputBase> targets, InputBase focusTarget, System.Func<InputBase, bool> call)
    {
        if (focusTarget != null) call(focusTarget);
        foreach (InputBase target in targets)
        {
            if (target == null || target == focusTarget) continue;
            if (call(target)) break;
        }
    }

    private List<InputBase> Under(Vector2 point)
    {
        // The colliders come nearest first (increasing z), enabled ones of active objects only.
        List<InputBase> result = new List<InputBase>();
        foreach (Collider2D col in Physics2D.OverlapPointAll(point))
        {
            InputBase target = col.GetComponent<InputBase>();
            if (target != null && !result.Contains(target)) result.Add(target);
        }
        return result;
    }
}
