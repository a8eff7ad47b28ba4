using UnityEngine;
using System.Collections.Generic;
using Assets.scripts.All;
using Assets.scripts.MainMenu.Map;

/// <summary>
/// The puzzle picture gallery: a tap on an open picture starts the puzzle scene named by type with
/// that picture and the grid size chosen on the C_LevelHard slider.
/// </summary>
public class C_ChoiseImage : MonoBehaviour
{
    public static string type = "combined";
    public static int maxOpenLevels = 18;

    private Vector3 startPos;
    public float delta = 2f;

    public List<GameObject> ml_PartsForOpen = new List<GameObject>();
    public GameObject image;
    public GameObject clock;
    public GameObject mv_fon_melody;

    static bool load;
    static int partForLoad;

    void Start()
    {
        ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Top_Left);
        GoogleAnalytics.Instance.LogScreen("puzzle_image");
        mv_fon_melody.GetComponents<AudioSource>()[Random.Range(0, 4)].Play();
        // The first PuzzleLevelsOpen pictures are open; the count must not exceed ml_PartsForOpen.
        for (int i = 0; i < PlayerPrefs.GetInt("PuzzleLevelsOpen"); i++)
        {
            f_Open(i);
        }
        if (load) f_Load();
        SoundController.Instance.f_PlaySound(new int[] { 21 }, true, 15);
    }

    /// <summary>
    /// Opens the partForLoad pictures after those already open and stores the new count.
    /// </summary>
    public void f_Load()
    {
        for (int i = PlayerPrefs.GetInt("PuzzleLevelsOpen"); i < PlayerPrefs.GetInt("PuzzleLevelsOpen") + partForLoad; i++)
        {
            f_Open(i);
        }
        PlayerPrefs.SetInt("PuzzleLevelsOpen", PlayerPrefs.GetInt("PuzzleLevelsOpen") + partForLoad);
        load = false;
    }

    void f_Open(int i)
    {
        ml_PartsForOpen[i].GetComponent<BoxCollider>().enabled = true;
        ml_PartsForOpen[i].GetComponent<GaleryItem>().canOpen = true;
        ml_PartsForOpen[i].GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Records how many pictures to open; f_Load opens them on the next Start of this scene.
    /// </summary>
    public static void f_SetLoadParams(int b)
    {
        partForLoad = b;
        load = true;
    }

    /// <summary>
    /// The gallery's type buttons: the puzzle scene the pictures open. The gallery starts again so
    /// that C_LevelHard shows or hides the grid slider for that type.
    /// </summary>
    public void f_SetType(string t)
    {
        type = t;
        Application.LoadLevel(Application.loadedLevelName);
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("mainmenu");
        }
        if (Input.GetMouseButtonDown(0))
        {
            startPos = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release more than delta pixels sideways from the press is a swipe, not a tap.
            if (Mathf.Abs(Input.mousePosition.x - startPos.x) > delta)
                return;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (!Physics.Raycast(ray, out hit, 500))
                return;
            if (hit.collider.tag == "exit")
            {
                ManagerGoogle.Instance.ShowFullscreenBanner();
                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                Application.LoadLevel("mainmenu");
                return;
            }
            GaleryItem item = hit.collider.gameObject.GetComponent<GaleryItem>();
            if (item != null && item.canOpen)
            {
                ManagerGoogle.Instance.ShowFullscreenBanner();
                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                // The puzzles' next buttons go on from the picture that was tapped.
                Assets.scripts.Combined.C_Cut_Puzzle.mv_current_level = Assets.scripts.HexCombined.HexCombinedController.mv_current_level = item.id;
                // Level takes the part count as (m, n), as the puzzle's own next button does.
                Level level = new Level(0, 0, type, item.Path, item.Path2, new Vector2(C_LevelHard.m, C_LevelHard.n), image, clock);
                StartCoroutine(level.c_Rotate(type));
            }
        }
    }
}
