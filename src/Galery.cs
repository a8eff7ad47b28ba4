using UnityEngine;

/// <summary>
/// The sticker album: a sticker button gives a sticker that becomes the current one, and the
/// count of stickers given is shown.
/// </summary>
public class Galery : MonoBehaviour
{
    public static Galery Instance;
    public GameObject CurentSticker;
    public GameObject stickerPrefab;
    public Collider2D album;
    public CountStickers countStickers;
    private int count;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Puts a sticker with the button's picture where the button is.
    /// </summary>
    public void AddSticker(ButtonController button)
    {
        CurentSticker = Instantiate(stickerPrefab, button.transform.position, Quaternion.identity) as GameObject;
        CurentSticker.GetComponent<SpriteRenderer>().sprite = button.sprites[0];
        count++;
        countStickers.PrintCount(count);
        countStickers.ShowCountSticker(count == 1);
    }
}
