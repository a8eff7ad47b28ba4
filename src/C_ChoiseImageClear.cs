/*
 * Gallery screen for choosing a cleaning picture. Start plays one of four background tracks,
 * unlocks items up to the saved CleaningLevelsOpen count, applies any unlock queued through
 * f_SetLoadParams and sets the language sprite. A tap that isn't a horizontal drag is raycast. A
 * gallery item stores its id in the static id_level, which Cleaning reads after the "stiralka"
 * scene loads. The "exit" collider returns to "mainmenu".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets._Scripts.All;
using Assets.scripts.MainMenu;
using Assets.scripts.MainMenu.Map;
public class C_ChoiseImageClear : MonoBehaviour
{
    public static string type;

    private Vector3 startPos;
    public float delta = 2f;

    public List<GameObject> ml_PartsForOpen = new List<GameObject>();
    public List<Sprite> ml_LangSprite = new List<Sprite>();
    public GameObject image;
    public GameObject clock;

    /// <summary>
    /// These statics survive scene loads, so f_SetLoadParams can queue an unlock before this scene
    /// starts and Start applies it.
    /// </summary>
    static bool load;
    static int partForLoad;

    public GameObject mv_fon_melody;

    public GameObject mv_inscription;
    void Start()
    {
        ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Top_Left);
        GoogleAnalytics.Instance.LogScreen("puzzle_image");

        mv_fon_melody.GetComponents<AudioSource>()[Random.Range(0, 4)].Play();
        // Enables the first CleaningLevelsOpen gallery items; that count must not exceed
        // ml_PartsForOpen.Count or indexing throws.
        for (int i = 0; i < PlayerPrefs.GetInt("CleaningLevelsOpen"); i++)
        {
            ml_PartsForOpen[i].GetComponent<BoxCollider>().enabled = true;
            ml_PartsForOpen[i].GetComponent<GaleryItem>().canOpen = true;
            ml_PartsForOpen[i].GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        }

        if (load) f_Load();

        f_CheckLang();

        SoundController.Instance.f_PlaySound(new int[] { 21 }, true, 15);
    }

    /// <summary>
    /// Unlocks the partForLoad items after those already open, then raises the saved count. For
    /// example, with 3 open and partForLoad 2, items 3 and 4 are enabled and the count becomes 5.
    /// </summary>
    public void f_Load()
    {
        for (int i = PlayerPrefs.GetInt("CleaningLevelsOpen");i < PlayerPrefs.GetInt("CleaningLevelsOpen") + partForLoad;i++)
        {
            ml_PartsForOpen[i].GetComponent<BoxCollider>().enabled = true;
            ml_PartsForOpen[i].GetComponent<GaleryItem>().canOpen = true;
            ml_PartsForOpen[i].GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        }

        PlayerPrefs.SetInt("CleaningLevelsOpen", PlayerPrefs.GetInt("CleaningLevelsOpen") + partForLoad);
        // Clearing the flag stops a later Start from granting the same items again.
        load = false;
    }

    public static int maxOpenLevels = 18;

    public static int id_level;

    void Update() // Update is called once per frame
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
            // Only horizontal movement counts as a drag. A release more than delta pixels sideways
            // from the press is treated as a swipe and ignored.
            Vector3 def = Input.mousePosition - startPos;
            if (Mathf.Abs(def.x) > delta)
                return;
            //и конечно, нам понадобится объявить переменную hit
            RaycastHit hit;
            //  + добавим переменную для хранения координат точки нашего клика
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // и наш тот самый if, в котором мы пускаем Рэйкаст с координатами точки клика
            if (Physics.Raycast(ray, out hit, 500))
                //обязательно проверяем если во что то попали
                if (hit.collider != null)
                    if (hit.collider.tag != "exit")
                    {
                      ManagerGoogle.Instance.ShowFullscreenBanner();
                      hit.collider.gameObject.GetComponent<AudioSource>().Play(); 
                      // The id must be set before the scene load starts, because Cleaning.Awake
                      // copies it into Cleaning.level.
                      id_level = hit.collider.gameObject.GetComponent<GaleryItem>().id;
                      StartCoroutine(c_Rotate("stiralka"));
                    }
                    else
                    {
                      ManagerGoogle.Instance.ShowFullscreenBanner();
                      hit.collider.gameObject.GetComponent<AudioSource>().Play();
                      Application.LoadLevel("mainmenu");
                    }
        }
    }


    /// <summary>
    /// Shows the loading overlay and turns clock by -90 degrees per second, one step per frame,
    /// until the asynchronous load reports done.
    /// </summary>
    public IEnumerator c_Rotate(string level) //загрузка сцены
    {
      image.SetActive(true);
      ManagerGoogle.Instance.ShowFullscreenBanner();
      AsyncOperation async = Application.LoadLevelAsync(level);

      while (!async.isDone)
      {
        Debug.Log(async.isDone);
        clock.transform.eulerAngles += new Vector3(0, 0, -90) * Time.deltaTime;
        yield return true;
      }
    }

    /// <summary>
    /// partForLoad is the number of extra items to unlock the next time this scene starts.
    /// </summary>
    public static void f_SetLoadParams(int b)
    {
        partForLoad = b;
        load = true;
    }

    void f_CheckLang()
    {
        // Only RUS and ENG have sprites. Any other value leaves the inscription sprite unchanged.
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
