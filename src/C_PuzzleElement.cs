/*
 * Puzzle piece behaviour. Select and unselect raise and lower a piece and show or hide its first
 * child, f_ScaleUp enlarges it, and f_Move eases it toward the pointer. Rotate turns it about a
 * point over several frames in speed-degree steps, with rotate true while turning.
 */
using UnityEngine;
using DG.Tweening;

public class C_PuzzleElement : MonoBehaviour {
    private bool m_SetInTrue = false;
    public bool IsBox = true;
    public bool IsBlock { get; set; }
    public Sprite sprite;
    public ParticleSystem m_ps;
    public float deg;
    public int speed;
    public bool rotate;

    void Start()
    {
        // Overrides any Inspector value with 3 degrees per frame.
        speed = 3;
    }
    public void Sprite()
    {
        sprite = GetComponent<SpriteRenderer>().sprite;
    }

    public C_PuzzleElement f_ScaleUp()
    {
        // Returns null when m_SetInTrue is set; otherwise scales and returns itself.
        if (m_SetInTrue) return null;
        transform.localScale = new Vector3(1.2f, 1.2f, 1);
        return this;
    }
    public void f_Move()
    {
        Vector3 temp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        transform.position = Vector3.Lerp(transform.position, new Vector3(temp.x, temp.y, transform.position.z), Time.deltaTime * 10f);
    }
    public void f_Select()
    {
        print("SELECT");
        // f_UnSelect applies the exact opposite offset, so a select and unselect pair returns the
        // piece to where it was.
        transform.position = new Vector3(transform.position.x - .1f, transform.position.y + .1f, transform.position.z - 2);
        GetComponent<SpriteRenderer>().sortingOrder = 3;
        if (transform.childCount == 0) return;
        Transform tran = transform.GetChild(0);
        tran.gameObject.SetActive(true);
        tran.eulerAngles = new Vector3(0, 0, 0);
        tran.transform.localPosition = new Vector3(.15f, -.15f, 1);
        // The child is placed in the piece's rotated frame and then turned back by the piece's z
        // angle, so its offset points down and right on screen whatever the piece's rotation.
        tran.RotateAround(transform.position, new Vector3(0, 0, 90), -transform.eulerAngles.z);
        tran.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 2;
    }
    public void f_UnSelect()
    {
        print("UNSELECT");
        transform.position = new Vector3(transform.position.x + .1f, transform.position.y - .1f, transform.position.z + 2);
        GetComponent<SpriteRenderer>().sortingOrder = 2;
        if (transform.childCount == 0) return;
        transform.GetChild(0).gameObject.SetActive(false);
    }
    public void f_psSetCenter(Vector3 center)
    {
    }

    public void Rotate(Vector3 center, bool right = true)
    {
        if (sprite == null)
            Sprite();
        StartCoroutine(_Turn(center, right));
    }

    private System.Collections.IEnumerator _Turn(Vector3 center, bool right)
    {
        float corect = 0f;
        rotate = true;
        if (!right)
        {
            // Splits deg into whole speed-sized steps plus a remainder; e.g. deg 10, speed 3 gives
            // three steps and corect -1, since the last step turns about -z.
            if (deg % speed != 0)
            {
                corect = (deg / speed);
                corect = Mathf.FloorToInt(corect) * speed - deg;
            }
            for (int i = 0; i < Mathf.FloorToInt(deg / speed); i++)
            {
                rotate = true;
                transform.RotateAround(center, new Vector3(0f, 0f, 90f), speed);
                yield return null;
            }
        }
        else
        {
            // For deg 10 and speed 3, de is -10 and CeilToInt(-3.33) is -3, so corect is -9 + 10 =
            // 1. Three steps of 3 about -z plus the final 1 give 10 degrees.
            float de = -deg;
            if (de % speed != 0)
            {
                corect = (de / speed);
                corect = Mathf.CeilToInt(corect) * speed - de;
            }
            for (int i = 0; i > Mathf.CeilToInt(de / speed); i--)
            {
                rotate = true;
                transform.RotateAround(center, new Vector3(0f, 0f, -90f), speed);
                yield return null;
            }
        }

        // When deg is a multiple of speed, corect stays 0 and this turn does nothing.
        transform.RotateAround(center, new Vector3(0f, 0f, -90f), corect);
        rotate = false;
    }

}
