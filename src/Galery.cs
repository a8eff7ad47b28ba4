using UnityEngine;

/// <summary>
/// The sticker album: a sticker button gives a sticker that becomes the current one, the current
/// sticker is dragged by the pointer, and the count of stickers given is shown.
/// </summary>
public class Galery : MonoBehaviour
{
    public static Galery Instance;
    public GameObject CurentSticker;
    public GameObject stickerPrefab;
    public Collider2D album;
    public CountStickers countStickers;
    private int count;
    private bool dragging;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The current sticker follows the pointer while it is held after a press on the sticker.
    /// </summary>
    void Update()
    {
        if (CurentSticker == null) return;
        Vector2 point = InputManager.Instance.GetTouchPosition();
        if (Input.GetMouseButtonDown(0))
            dragging = CurentSticker.GetComponent<Collider2D>().OverlapPoint(point);
        if (dragging && Input.GetMouseButton(0))
            CurentSticker.transform.position = new Vector3(point.x, point.y, CurentSticker.transform.position.z);
    }

    /// <summary>
    /// Puts a sticker with the button's picture where the button is.
    /// </summary>
    public void AddSticker(ButtonController button)
    {
        CurentSticker = Instantiate(stickerPrefab, button.transform.position, Quaternion.identity);
        CurentSticker.GetComponent<SpriteRenderer>().sprite = button.sprites[0];
        count++;
        countStickers.PrintCount(count);
        countStickers.ShowCountSticker(count == 1);
    }
}
