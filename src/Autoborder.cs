using UnityEngine;

public class Autoborder : MonoBehaviour
{
    public Autoborber me_autoborder;
    public enum Autoborber { Left, Right }
    // Use this for initialization
    void Start()
    {
        // The screen point (0, 121) is turned into a world x; Right uses the mirrored value, which
        // assumes the camera is centred on x = 0.
        Vector3 leftEdge = Camera.main.ScreenToWorldPoint(new Vector3(0, 121, 0));
        transform.position = new Vector3(me_autoborder == Autoborber.Right ? -leftEdge.x : leftEdge.x, transform.position.y, transform.position.z);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
