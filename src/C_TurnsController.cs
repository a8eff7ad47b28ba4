/*
 * Runs a rotation puzzle: ScenInit cuts the image into n by m tiles through
 * C_Split.SliceAndRotation and turns them at random, and the player presses and releases on a tile
 * to rotate it. Each release starts Win, which waits for that tile's turn to finish. Once no
 * tile's rotation quaternion has a z component above 0.0001, Win records progress and loads the
 * level named by SelectPhoto.LevelBlockName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using UnityEngine;
using Random = System.Random;

public class C_TurnsController : MonoBehaviour, IInit
{
    private Ray m_ray;
    private RaycastHit m_RaycastHit;
    public Texture2D sp;
    public GameObject ms_Prefab;
    private static int n = 4;
    private static int m = 4;
    private static int nm;
    /// <summary>
    /// The arry with image slices.
    /// </summary>
    private static SpriteRenderer[] a_sr;
    private C_PuzzleElement m_image;
    /// <summary>
    /// Maps each tile's GameObject name to its collider centre, the pivot for its random turn.
    /// </summary>
    private Dictionary<string, Vector3> md_pos;
    public GameObject photoButton;
    #region IInit Members

    void IInit.ScenInit()
    {
        if (a_sr != null)
        {
            for (int i = 0; i < a_sr.Length; i++)
            {
                Destroy(a_sr[i].gameObject);
            }
        }

        print("INIT");

        if (SelectPhoto.UsingImage != null)
        {
            sp = SelectPhoto.UsingImage;
        }

        md_pos = new Dictionary<string, Vector3>();
        nm = n*m;
        a_sr = new SpriteRenderer[nm];
        C_Split.SliceAndRotation(sp, n, m, a_sr);
        var r = new Random();
        // Reshuffles until at least one tile is turned, so the puzzle never starts solved. The
        // test reads the quaternion's z component: a 90° turn about z gives about 0.707, no turn
        // gives 0.
        while (!a_sr.Any(t => Mathf.Abs(t.gameObject.transform.rotation.z) > 0.0001))
        {
            for (int i = 0; i < a_sr.Length; i++)
            {
                // Shifts the tile left by half its collider width and up by half its height before
                // the turn.
                a_sr[i].gameObject.transform.position = new Vector3(a_sr[i].gameObject.transform.position.x - a_sr[i].gameObject.GetComponent<Collider>().bounds.size.x / 2, a_sr[i].gameObject.transform.position.y + a_sr[i].gameObject.GetComponent<Collider>().bounds.size.y / 2, a_sr[i].gameObject.transform.position.z);
                a_sr[i].gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
                md_pos[a_sr[i].gameObject.name] = a_sr[i].gameObject.GetComponent<BoxCollider>().bounds.center;
                // The angle is 0, 90, 180 or 270 degrees, since System.Random.Next(0, 4) excludes
                // 4.
                a_sr[i].gameObject.transform.RotateAround(md_pos[a_sr[i].name], new Vector3(0, 0, 90 * r.Next(0, 4)),
                                                          90 * r.Next(0, 4));
            }
        }
    }
    /// <summary>
    /// Slides photoButton toward the top-left, inset by 1.5 times its collider radius at z = -2,
    /// until x is within 0.01, then enlarges it.
    /// </summary>
    IEnumerator IInit.ButtonToPos()
    {
        var m_left = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
        var m_top = -Camera.main.ScreenToWorldPoint(Vector3.zero).y;
        var radius = photoButton.GetComponent<SphereCollider>().radius*1.5f;
        var targetPos = new Vector3(m_left + radius, m_top - radius, -2);
        while (Mathf.Abs(photoButton.transform.position.x - targetPos.x) > 0.01f)
        {
            photoButton.transform.position = Vector3.Lerp(photoButton.transform.position, targetPos, 5 * Time.deltaTime);
            yield return null;
        }
        photoButton.transform.localScale = new Vector3(1.5f, 1.5f);
    }
    #endregion;

    // Use this for initialization
    private void Start()
    {
        // In photo mode Start builds no tiles; they exist only after ScenInit is called.
        if (SelectPhoto.IsPhoto)
        {
            return;
        }
        if (SelectPhoto.IsCompany)
        {
            n = SelectPhoto.N;
            m = SelectPhoto.M;
        }
        photoButton.SetActive(false);
        ((IInit)this).ScenInit();
    }


    private void f_InitPart()
    {
        for (var i = 0; i < nm; i++)
        {
            var piece = Instantiate(ms_Prefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;
            if (piece != null)
            {
                var part = piece.GetComponent<C_PuzzleElement>();
                part.deg = 90;
                part.IsBox = true;
            }
            piece.name = "part" + i;
            piece.tag = "Image_Puzzle";
            var collider = piece.AddComponent<BoxCollider>();
            a_sr[i] = piece.GetComponent<SpriteRenderer>();
        }
    }

    private void Update()
    {
        f_Click();
    }

    private IEnumerator Win(C_PuzzleElement image)
    {
        // Waits while the tile's rotate flag is set, so the check below sees the finished angle.
        while (image != null && image.rotate)
        {
            yield return null;
        }
        
        // Uses the same 0.0001 threshold that ScenInit uses for its initial shuffle.
        if (a_sr.Any(t => Mathf.Abs(t.gameObject.transform.rotation.z) >0.0001))
        {
            yield break;
        }
        print(true);
        if (SelectPhoto.HasNext)
        {
            // A missing key reads as 0, so the first win stores 1.
            var currentLevel = PlayerPrefs.GetInt(SelectPhoto.LevelBlockName);
            currentLevel++;
            PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, currentLevel);
        }
        yield return new WaitForSeconds(2.0f);

        Sate.AddStar();

        Application.LoadLevel(SelectPhoto.LevelBlockName);
    }



    private Vector3 _startButtonPos;
    private Vector3 _firstElement;
    private void f_Click()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, 500.0f))
            {
                return;
            }
            if (!hit.collider.CompareTag("Image_Puzzle"))
            {
                return;
            }
            if (hit.collider.GetComponent<C_PuzzleElement>().IsBlock)
            {
                return;
            }
            m_image = hit.collider.GetComponent<C_PuzzleElement>();
            // Press position in screen pixels, compared with the release position below.
            _startButtonPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (m_image == null)
            {
                return;
            }
            var endp = Input.mousePosition;
            // Press and release more than 100 pixels apart call Rotate without the false argument,
            // a shorter move passes false; either way m_image is cleared so a release without a
            // new press does nothing.
            if (Vector3.Distance(_startButtonPos, endp) > 100)
            {
                m_image.Rotate(m_image.gameObject.transform.position);
                StartCoroutine(Win(m_image));
                m_image = null;
            }
            else
            {
                m_image.Rotate(m_image.gameObject.transform.position, false);
                StartCoroutine(Win(m_image));
                m_image = null;
            }
        }

    }

    private void OnDestroy()
    {
        // Nulling the static array keeps the next ScenInit from touching tiles destroyed with this
        // scene.
        a_sr = null;
        C_Split.XCorection = 0;
        C_Split.YCorection = 0;
        C_Split.Delta = 0;
        SelectPhoto.HasNext = false;
        SelectPhoto.LevelBlockName = null;
        SelectPhoto.IsCompany = false;
    }
}
