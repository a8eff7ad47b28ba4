using UnityEngine;

/// <summary>
/// The sideways list of mini-game buttons: while RadioSwipe it follows the pointer; after GoToBack
/// it settles back to where it rests.
/// </summary>
public class LevelsController : MonoBehaviour
{
    public static LevelsController Instance;
    public bool RadioSwipe;
    public bool GoToBack;

    private Vector3 restPosition;
    private bool swiping;
    private float grabOffset;

    void Awake()
    {
        Instance = this;
        restPosition = transform.position;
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
            swiping = false;
            if (GoToBack)
            {
                transform.position = Vector3.Lerp(transform.position, restPosition, 10f * Time.deltaTime);
            }
        }
    }
}
