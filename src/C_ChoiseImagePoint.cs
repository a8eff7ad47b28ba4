/*
 * Runs a gallery screen. On start it unlocks as many gallery parts as the saved
 * "ContoursLevelsOpen" count. If f_SetLoadParams ran earlier, it also unlocks that extra batch. It
 * then picks a language sprite and starts music. Each frame it handles Escape and taps: hitting an
 * item stores its id and loads the "point" scene asynchronously while spinning a clock, and
 * hitting the exit returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using Assets.scripts.MainMenu.Map;
using Assets._Scripts.All;

public class C_ChoiseImagePoint : MonoBehaviour
{
    public static string type;
    public static int maxOpenLevels = 18;
    Vector3 startPos;
    public float delta = 2;
    public GameObject image;
    public GameObject clock;
    /// <summary>
    /// load and partForLoad are static, so a request made by f_SetLoadParams before this scene
    /// starts is still there when Start runs; f_Load then uses it up.
    /// </summary>
    static bool load = false;
    static int partForLoad;
    public GameObject mv_fon_melody;
    public List<GameObject> ml_PartsForOpen = new List<GameObject>();
    public GameObject mv_inscription;
    public List<Sprite> ml_LangSprite = new List<Sprite>();
    /// <summary>
    /// Static, so the tapped item's id survives the scene load started from the tap.
    /// </summary>
    public static int id_level;
    public GameObject mv_bg;

    // Use this for initialization
    void Start()
    {
        ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Top_Left);
        GoogleAnalytics.Instance.LogScreen("puzzle_image");
        mv_fon_melody.GetComponents<AudioSource>()[Random.Range(0, 4)].Play();
        // Unlocking enables the collider and canOpen and makes the item and its first child opaque
        // white; the saved count must not exceed ml_PartsForOpen.Count.
        for (int i = 0; i < PlayerPrefs.GetInt("ContoursLevelsOpen"); i++)
        {
            ml_PartsForOpen[i].GetComponent<BoxCollider>().enabled = true;
            ml_PartsForOpen[i].GetComponent<GaleryItem>().canOpen = true;
            ml_PartsForOpen[i].GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
            ml_PartsForOpen[i].transform.GetChild(0).GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
        }
        if (load)
            f_Load();

        f_CheckLang();
        SoundController.Instance.f_PlaySound(new int[] { 21 }, true, 15);
    }

    public void f_Load()
    {
        // Unlocks the partForLoad items right after those already open: with 5 saved and
        // partForLoad 3 it opens indices 5 to 7 and saves 8.
        for (int i = PlayerPrefs.GetInt("ContoursLevelsOpen"); i < PlayerPrefs.GetInt("ContoursLevelsOpen") + partForLoad; i++)
        {
            ml_PartsForOpen[i].GetComponent<BoxCollider>().enabled = true;
            ml_PartsForOpen[i].GetComponent<GaleryItem>().canOpen = true;
            ml_PartsForOpen[i].GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
            ml_PartsForOpen[i].transform.GetChild(0).GetComponent<Image>().color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
        }
        PlayerPrefs.SetInt("ContoursLevelsOpen", PlayerPrefs.GetInt("ContoursLevelsOpen") + partForLoad);
        // Clearing the flag keeps the batch from being applied again on a later Start.
        load = false;
    }

    // Update is called once per frame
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
            // Only horizontal movement counts: if the release is more than delta pixels sideways
            // from the press, it is a swipe and is ignored.
            if (Mathf.Abs(Input.mousePosition.x - startPos.x) > delta)
                return;
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 500))
            {
                // Any hit collider not tagged "exit" must carry GaleryItem and AudioSource.
                if (hit.collider != null)
                    if (hit.collider.tag != "exit")
                    {
                        ManagerGoogle.Instance.ShowFullscreenBanner();
                        hit.collider.gameObject.GetComponent<AudioSource>().Play();
                        id_level = hit.collider.gameObject.GetComponent<GaleryItem>().id;
                        StartCoroutine(c_Rotate("point"));
                    }
                    else
                    {
                        ManagerGoogle.Instance.ShowFullscreenBanner();
                        hit.collider.gameObject.GetComponent<AudioSource>().Play();
                        Application.LoadLevel("mainmenu");
                    }
            }

        }
    }
    public IEnumerator c_Rotate(string level)
    {
        image.SetActive(true);
        ManagerGoogle.Instance.ShowFullscreenBanner();
        AsyncOperation async = Application.LoadLevelAsync(level);
        while (!async.isDone)
        {
            Debug.Log(async.isDone);

            // Turns the clock 90 degrees clockwise per second while the scene loads.
            clock.transform.eulerAngles += new Vector3(0, 0, -90f * Time.deltaTime);
            yield return true;
        }
    }

    public static void f_SetLoadParams(int b)
    {
        partForLoad = b;
        load = true;
    }

    private void f_CheckLang()
    {
        // Only RUS and ENG change the inscription; any other language keeps the sprite already
        // set.
        switch (Localization.Local)
        {
            case Local.RUS:
                mv_inscription.GetComponent<SpriteRenderer>().sprite = ml_LangSprite[0];
                break;

            case Local.ENG:
                mv_inscription.GetComponent<SpriteRenderer>().sprite = ml_LangSprite[1];
                break;
        }
    }
}
