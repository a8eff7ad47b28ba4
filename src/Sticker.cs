using UnityEngine;

/// <summary>
/// A sticker stays where the album holds it, otherwise it goes back to where it started.
/// </summary>
public class Sticker : MonoBehaviour
{
    private Vector3 startPosition;

    void Start()
    {
        startPosition = transform.position;
    }

    public void CheckPositions()
    {
        if (!Galery.Instance.album.OverlapPoint(transform.position))
        {
            transform.position = startPosition;
        }
    }
}
