/*
 * Runs a two-photo swap puzzle in which two pictures are each cut into n by m tiles, and tile i of
 * the first photo is paired with tile i of the second. Once both sets exist, Mix swaps pairs at
 * random, and a click trades a tile with its partner. The static go flag gates clicks: ScenInit
 * sets it only after the second photo is cut. f_Win clears it once every tile of one photo has x ≥
 * 0, then records progress and loads the level named by SelectPhoto.LevelBlockName.
 */
using System.Collections;
using System.Linq;
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using UnityEngine;

namespace Assets.scripts.TwoPhotosChange
{
internal class PhotosChangeController : MonoBehaviour, IInit
{
    public GameObject cam;
    private Ray m_ray;
    private RaycastHit m_RaycastHit;
    public Texture2D sp;
    public GameObject ms_Prefab;
    /// <summary>
    /// n and m are static, so values written from SelectPhoto.N and M in Start stay in effect for
    /// later instances.
    /// </summary>
    private static int n = 4;
    private static int m = 6;
    private static int nm;
    /// <summary>
    /// The arry with first image slices.
    /// </summary>
    private static SpriteRenderer[] a_sr;
    /// <summary>
    /// The array with second image slices
    /// </summary>
    private static SpriteRenderer[] a_sr2;
    private C_PuzzleElement m_image;
    
    /// <summary>
    /// The array with positions to center in first image
    /// </summary>
    private static Vector3[] m_toWin;
    /// <summary>
    /// The array with positions to start in first image.
    /// </summary>
    private static Vector3[] m_toStart;
    /// <summary>
    /// The array with positions to center in second  image.
    /// </summary>
    private static Vector3[] m_toWin2;
    /// <summary>
    /// The array with positions to start in second image. 
    /// </summary>
    private static Vector3[] m_toStart2;
    public GameObject photoButton;
    /// <summary>
    /// Counts ScenInit calls for the current pair: 1 after the first photo, 2 after the second;
    /// ButtonToPos resets it to 0.
    /// </summary>
    private byte photoCount;
    private Vector3 camStartPos;
    public GameObject selectButton;
    public GameObject cam1;
    #region IInit Members

    void IInit.ScenInit()
    {
        // Old tiles are cleared only before the first photo; the second call must keep the first
        // photo's tiles. Clicks wait until the new pair is built.
        if (photoCount == 0)
        {
            go = false;
            for (int i = 0; i < a_sr.Length; i++)
            {
                if (a_sr[i])
                {
                    Destroy(a_sr[i].gameObject);
                }
                if (a_sr2[i])
                {
                    Destroy(a_sr2[i].gameObject);
                }
            }
        }
        
        photoCount++;

        if (SelectPhoto.UsingImage != null)
        {
            sp = SelectPhoto.UsingImage;
        }
        if (photoCount == 1)
        {
            // The two sets get opposite corrections: with the screen's bottom-left corner at world
            // x = -5, the first photo uses -2.5 and the second uses 2.5.
            C_Split.XCorection = Camera.main.ScreenToWorldPoint(Vector3.zero).x / 2;
            C_Split.slice(sp, n, m, a_sr, m_toWin, m_toStart, false);
            if (SelectPhoto.IsPhoto)
            {
                C_Photo.wct.Play();
            }
            print(123123);
        }
        if (photoCount != 2)
        {
            return;
        }

        C_Split.XCorection = -Camera.main.ScreenToWorldPoint(Vector3.zero).x/2;
        C_Split.slice(sp, n, m, a_sr2, m_toWin2, m_toStart2, false);
        C_Photo.wct.Stop();
        cam.transform.position = camStartPos;
        // Every transform under cam, cam included, ends at the restored camera's y.
        System.Array.ForEach(cam.GetComponentsInChildren<Transform>(), t =>
        {
            if (t.position.y != cam.transform.position.y)
            {
                t.position = new Vector3(t.position.x, cam.transform.position.y, t.position.z);
            }
        });
        // Mixing happens only once both photo tile sets exist, since Mix reads both arrays at
        // every index.
        Mix();

         go = true;
    }
    IEnumerator IInit.ButtonToPos()
    {
        // Runs only after a full pair; resetting photoCount afterwards lets the next ScenInit
        // clear the old tiles and start a new pair.
        if (photoCount == 2)
        {
            var m_left = Camera.main.ScreenToWorldPoint(Vector3.zero).x;
            var m_top = -Camera.main.ScreenToWorldPoint(Vector3.zero).y;
            var radius = photoButton.GetComponent<SphereCollider>().radius * 1.5f;
            var targetPos = new Vector3(m_left + radius, m_top - radius);
            // Lerp by 5·deltaTime covers a fraction of the remaining gap each frame, so the button
            // slows as it nears and stops within 0.01 on x.
            while (Mathf.Abs(photoButton.transform.position.x - targetPos.x) > 0.01f)
            {
                photoButton.transform.position = Vector3.Lerp(photoButton.transform.position, targetPos, 5 * Time.deltaTime);
                yield return null;
            }
            photoButton.transform.localScale = new Vector3(1.5f, 1.5f);
            photoCount = 0;
        }
        
    }

    #endregion

    // Use this for initialization
    private void Start()
    {
        // Saved before any ScenInit call, since the second call moves the camera back here.
        camStartPos = cam.transform.position;
        if (SelectPhoto.IsPhoto)
        {
            // The shots are cut later (ScenInit from C_Photo) into these arrays.
            nm = n * m;
            a_sr = new SpriteRenderer[nm];
            m_toWin = new Vector3[nm];
            m_toStart = new Vector3[nm];
            a_sr2 = new SpriteRenderer[nm];
            m_toWin2 = new Vector3[nm];
            m_toStart2 = new Vector3[nm];
            return;
        }
        if (SelectPhoto.IsCompany)
        {
            n = SelectPhoto.N;
            m = SelectPhoto.M;
            nm = n * m;
            a_sr = new SpriteRenderer[nm];
            m_toWin = new Vector3[nm];
            m_toStart = new Vector3[nm];
            a_sr2 = new SpriteRenderer[nm];
            m_toWin2 = new Vector3[nm];
            m_toStart2 = new Vector3[nm];
            selectButton.SetActive(false);
            photoButton.SetActive(false);
            ((IInit)this).ScenInit();
            // UsingImage switches after the first ScenInit, so the ScenInit call below cuts the
            // second image and completes the pair within one Start.
            SelectPhoto.UsingImage = SelectPhoto.UsingImageSecond;

        }
        else
        {
            nm = n * m;
            a_sr = new SpriteRenderer[nm];
            m_toWin = new Vector3[nm];
            m_toStart = new Vector3[nm];
            a_sr2 = new SpriteRenderer[nm];
            m_toWin2 = new Vector3[nm];
            m_toStart2 = new Vector3[nm];
            // Only one ScenInit runs on this path, so photoCount stays at 1 and clicks stay off
            // until ScenInit runs again.
            selectButton.SetActive(true);
            photoButton.SetActive(false);
        }
        ((IInit) this).ScenInit();
    }

    /// <summary>
    /// Parameter go is the moving tile, not the static flag. Both colliders are off so raycasts
    /// can't hit either tile mid-move; each frame both lerp 20·deltaTime toward the other's start,
    /// then snap exactly once the moved tile is within 0.1. Every finished swap checks for a win.
    /// </summary>
    public IEnumerator GoTo(GameObject go, GameObject to)
    {
        go.GetComponent<BoxCollider>().enabled=false;
        to.GetComponent<BoxCollider>().enabled = false;
        Vector3 toPos = to.transform.position;
        Vector3 goPos = go.transform.position;
        while (Mathf.Abs(Vector3.Distance(toPos, go.transform.position)) > 0.1f)
        {
            go.transform.position = Vector3.Lerp(go.transform.position, toPos, Time.deltaTime * 20);
            to.transform.position = Vector3.Lerp(to.transform.position, goPos, Time.deltaTime * 20);
            yield return null;
        }
        go.transform.position = toPos;
        to.transform.position = goPos;
        go.GetComponent<BoxCollider>().enabled = true;
        to.GetComponent<BoxCollider>().enabled = true;
        StartCoroutine(f_Win());
    }

    /// <summary>
    /// UnityEngine's integer Random.Range excludes its upper bound, so each pair trades places when
    /// it returns 1, half the time; clicks can only toggle a pair back.
    /// </summary>
    private void Mix()
    {
        for (var i = 0; i < a_sr.Length; i++)
        {
            if (Random.Range(0, 2) == 1)
            {
                var temp = a_sr[i].gameObject.transform.position;
                a_sr[i].gameObject.transform.position = a_sr2[i].gameObject.transform.position;
                a_sr2[i].gameObject.transform.position = temp;
            }
        }
    }

    /// <summary>
    /// Shared across instances; Update handles clicks only while it is true.
    /// </summary>
    private static bool go;


    private void Update()
    {
        if (!go)
        {
            return;
        }
        f_Click();
    }

    /// <summary>
    /// Finds the clicked tile's index in either array and sends it to the tile at that index in the
    /// other array, so a tile only trades with its counterpart; a tile in neither array is ignored.
    /// </summary>
    private void f_Swap()
    {
        for (var i=0; i< a_sr.Length; i++)
        {
            if (a_sr[i].gameObject.Equals(m_image.gameObject))
            {
                StartCoroutine(GoTo(m_image.gameObject, a_sr2[i].gameObject));
                break;
            } 
            if (a_sr2[i].gameObject.Equals(m_image.gameObject))
            {
                StartCoroutine(GoTo(m_image.gameObject, a_sr[i].gameObject));
                break;
            }
        }
    }

    /// <summary>
    /// The first photo is checked first, and mod records which photo passed: all first-photo tiles
    /// at x ≥ 0 gives mod = true. Without a win, go stays set and play continues.
    /// </summary>
    private  IEnumerator f_Win()
    {
        bool mod = true;
        bool rez = true;
        rez = a_sr.All(el => el.gameObject.transform.position.x >= 0);
     
        if (!rez)
        {
            rez = true;
            mod = false;
            rez = a_sr2.All(el => el.gameObject.transform.position.x >= 0);
        }
        if (!rez)
        {
            yield break;
        }
        go = false;
        MoveToCenter(mod);
        // Progress is a PlayerPrefs integer keyed by the level name; a missing key reads as 0, so
        // the first win stores 1.
        if (SelectPhoto.HasNext)
        {
            var currentLevel = PlayerPrefs.GetInt(SelectPhoto.LevelBlockName);
            currentLevel++;
            PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, currentLevel);
        }
        // Input stays off through the 2-second wait before AddStar and the level load.
        yield return new WaitForSeconds(2.0f);
        Sate.AddStar();

        Application.LoadLevel(SelectPhoto.LevelBlockName);
    }


    private  void f_Click()
    {
        if (!Input.GetMouseButtonDown(0))
        {
            return;
        }
        m_ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Only colliders within 500 units are hit; tiles whose colliders GoTo has disabled can't
        // be picked.
        if (!Physics.Raycast(m_ray, out m_RaycastHit, 500.0f))
        {
            return;
        }
        if (!m_RaycastHit.collider.CompareTag("Image_Puzzle"))
        {
            return;
        }
        m_image = m_RaycastHit.collider.GetComponent<C_PuzzleElement>();
        f_Swap();
    }

    /// <summary>
    /// Moves each tile at most one unit toward the start slot of the side it is on; mod (the
    /// first photo won, so its tiles are on the second photo's side) picks which photo's start
    /// positions go to which array.
    /// </summary>
    private static void MoveToCenter(bool mod)
    {
        if (!mod)
        {
            for (int i = 0; i < m_toStart.Length; i++)
            {
                a_sr[i].gameObject.transform.position = Vector3.MoveTowards(a_sr[i].gameObject.transform.position, m_toStart[i], 1);
                a_sr2[i].gameObject.transform.position = Vector3.MoveTowards(a_sr2[i].gameObject.transform.position, m_toStart2[i], 1);
            }
        }
        else
        {
            for (int i = 0; i < m_toStart.Length; i++)
            {
                a_sr[i].gameObject.transform.position = Vector3.MoveTowards(a_sr[i].gameObject.transform.position, m_toStart2[i], 1);
                a_sr2[i].gameObject.transform.position = Vector3.MoveTowards(a_sr2[i].gameObject.transform.position, m_toStart[i], 1);
            }
        }
    }

    /// <summary>
    /// Resets shared statics so the next scene starts with zero split offsets and no company or
    /// next-level flags.
    /// </summary>
    private void OnDestroy()
    {
        C_Split.XCorection = 0;
        C_Split.YCorection = 0;
        C_Split.Delta = 0;
        SelectPhoto.HasNext = false;
        SelectPhoto.LevelBlockName = null;
        SelectPhoto.IsCompany = false;
    }
}
}
