/*
 * Cuts a texture into an nm.x by nm.y grid of square sprite pieces taken from a centered region of
 * it. Texture2DSplit first adds a full-texture background sprite and works out one scale factor,
 * screen_k, that makes it cover the camera view. The same factor is applied to every piece so the
 * pieces line up with the background. ObjInit builds each piece, and the optional ModifiGameObj
 * callback can then adjust it.
 */
namespace Assets.scripts.All
{
using UnityEngine;

internal class SplitTexture
{
    /// <summary>
    /// Share of the usable width and height that the grid spans; 0.7 leaves a 30% margin around the
    /// centered region.
    /// </summary>
    private const float border = 0.7f;

    public SplitTexture()
    {
    }

    public static ParticleSystem ParticleSystem { get; set; }

    public static Sprite BackSprite { get; set; }

    public static Sprite Sprite3D { get; set; }

    public GameObject[] Texture2DSplit(Texture2D texture, Vector2 nm, ModifiGameObj gmo = null)
    {
        if (texture == null)
        {
            throw new System.ArgumentNullException("texture");
        }

        GameObject backGroung = new GameObject();
        backGroung.AddComponent<SpriteRenderer>().sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        backGroung.transform.position = new Vector3(0f, 0f, 1f);

        int ScreenWidth = Screen.width;
        int ScreenHeight = Screen.height;
        // The region starts as the screen size, but if the screen is wider or taller than the
        // texture, both sides fall back to the texture size.
        if (Screen.width > texture.width || Screen.height > texture.height)
        {
            ScreenWidth = texture.width;
            ScreenHeight = texture.height;
        }
        
        Debug.Log("ScreenWidth = " + ScreenWidth);
        Debug.Log("ScreenHeight = " + ScreenHeight);
        float screen_k = 1f;

        Sprite sprite = backGroung.GetComponent<SpriteRenderer>().sprite;
        // Twice the distance from the origin to the bottom-left screen corner, divided by the
        // sprite size, is the scale that spans the view vertically. Taking the larger of the
        // vertical and horizontal ratios makes the background cover both directions.
        screen_k = -2f * Camera.main.ScreenToWorldPoint(Vector3.zero).y / sprite.bounds.size.y;
        if (screen_k < Mathf.Abs(2f * Camera.main.ScreenToWorldPoint(Vector3.zero).x / sprite.bounds.size.x))
        {
            screen_k = Mathf.Abs(2f * Camera.main.ScreenToWorldPoint(Vector3.zero).x / sprite.bounds.size.x);
        }

        Debug.Log(Camera.main.pixelRect);

        Vector2 ScreenCenter = new Vector2(texture.width / 2, texture.height / 2);
        Debug.Log("ScreenCenter = " + ScreenCenter);
        ScreenWidth = (int)(ScreenWidth * border);
        ScreenHeight = (int)(ScreenHeight * border);
        Debug.Log("ScreenWidth = " + ScreenWidth);
        Debug.Log("ScreenHeight = " + ScreenHeight);
        // nm.x and nm.y must be whole numbers of at least 1; a zero makes these integer divisions
        // throw DivideByZeroException.
        int pImageWidth = ScreenWidth / (int)nm.x;
        int pImageHeight = ScreenHeight / (int)nm.y;
        Debug.Log("pImageWidth = " + pImageWidth);
        Debug.Log("pImageHeight = " + pImageHeight);
        // Pieces are made square by taking the smaller side. Example: a 1024x768 texture on a
        // 1920x1080 screen uses 1024x768, which shrinks to 716x537, and a 4x3 grid then gives 179
        // by 179.
        if (pImageWidth < pImageHeight)
        {
            pImageHeight = pImageWidth;
        }
        else
        {
            pImageWidth = pImageHeight;
        }

        Debug.Log("pImageWidth = " + pImageWidth);
        Debug.Log("pImageHeight = " + pImageHeight);

        backGroung.transform.localScale = new Vector3(backGroung.transform.localScale.x * screen_k, backGroung.transform.localScale.y * screen_k, backGroung.transform.localScale.z * screen_k);

        // в массиве будем хранить объекты-части
        GameObject[] list = new GameObject[(int)(nm.x * nm.y)];

        // These are the left and bottom offsets that center the grid on the texture center; in the
        // example, x_mul = 512 - 179*4/2 = 154 and y_mul = (int)(384 - 268.5) = 115.
        float x_mul = nm.x % 2f == 0f ? (int)(ScreenCenter.x - pImageWidth * nm.x / 2f) : (int)(ScreenCenter.x - (pImageWidth * nm.x / 2f));
        float y_mul = nm.y % 2f == 0f ? (int)(ScreenCenter.y - pImageHeight * nm.y / 2f) : (int)(ScreenCenter.y - (pImageHeight * nm.y / 2f));

        // N строк
        int k = 0;
        // i walks nm.x columns and j walks nm.y rows, so k = i*nm.y + j and the array fills column
        // by column.
        for (int i = 0; i < nm.x; i++)
        {
            // N колонок
            for (int j = 0; j < nm.y; j++)
            {
                list[k] = ObjInit(Sprite.Create(texture, new Rect((i * pImageWidth) + x_mul, (j * pImageHeight) + y_mul, pImageWidth, pImageHeight), new Vector2(0.5f, 0.5f)));

                list[k].transform.localScale = new Vector3(list[k].transform.localScale.x * screen_k, list[k].transform.localScale.y * screen_k, list[k].transform.localScale.z * screen_k);
                list[k].name = "part" + k;
                if (gmo != null)
                {
                    gmo(list[k]);
                }

                k++;
            }
        }

        return list;
    }

    /// <summary>
    /// Each piece is a new GameObject at the world origin with no parent; only its sprite, a 3D
    /// BoxCollider, a C_PuzzleElement and the tag are set here.
    /// </summary>
    private static GameObject ObjInit(Sprite sprite)
    {
        Debug.Log(sprite);
        GameObject instance = new GameObject();
        instance.AddComponent<SpriteRenderer>().sprite = sprite;

        instance.AddComponent<BoxCollider>();
        instance.AddComponent<C_PuzzleElement>();
        instance.tag = "Image_Puzzle";

        return instance;
    }

    /// <summary>
    /// Модифицирует GameOBJ.
    /// </summary>
    public delegate void ModifiGameObj(GameObject go);
}
}
