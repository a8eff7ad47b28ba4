using UnityEngine;

/// <summary>
/// The sideways list of mini-game buttons: while RadioSwipe it follows the pointer; after GoToBack
/// (or once a swipe ends) it settles back into the range where it may rest (x from minX to maxX).
/// </summary>
public class LevelsController : MonoBehaviour
{
    public static LevelsController Instance;
    public bool RadioSwipe;
    public bool GoToBack;
    public float minX, maxX;

    private bool swiping;
    private float grabOffset;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (RadioSwipe && Input.GetMouseButton(0))
        {
            float x = InputManager.Instance.GetTouchPosition().x;
            if (!swiping)
            {
                swiping = true;
                grabOffset = x - transform.position.x;
            }
            transform.position = new Vector3(x - grabOffset, transform.position.y, transform.position.z);
        }
        else
        {
            // A swipe that ended settles back, whichever button it began on.
            if (swiping) GoToBack = true;
            swiping = false;
            if (GoToBack)
            {
                Vector3 rest = new Vector3(Mathf.Clamp(transform.position.x, minX, maxX), transform.position.y, transform.position.z);
                transform.position = Vector3.Lerp(transform.position, rest, 10f * Time.deltaTime);
            }
        }
    }
}
