/*
 * Runs one level of a connect-the-dots contour game. Awake sets up ads, music and the level index,
 * then Init calls Play, which reads the level's dot positions from JSON and spawns numbered dots.
 * Each frame, Update handles taps on tagged 3D colliders and the Escape key, then runs
 * InputManager and Process. Point's touch handlers write the shared state (ActiveNumber, first and
 * last numbers, ActiveTouch, Finish) through the static Instance. Process reads that state to
 * stretch the active dot's line to the finger and reveal the next dot and picture part. Once
 * Finish is set, Process calls FinishActive, which shows the whole picture and the next button.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using DG.Tweening;
using UnityEngine.UI;

public class Contours : BaseController
{
    ///---Singleton---///
    public static Contours Instance;

    ///---Value---///
    #region Value
    [SerializeField]
    public  List<Vector3> ml_posObj = new List<Vector3>();
    public List<GameObject> ml_ObjectParts = new List<GameObject>();
    public List<Sprite> arraySpriteObj = new List<Sprite>();
    public List<GameObject> efects2 = new List<GameObject>();
    public  List<Vector3> ml_posShad = new List<Vector3>();
    public  List<Vector3> ml_sclShad = new List<Vector3>();
    public  List<Vector3> ml_sclObj = new List<Vector3>();

    /// <summary>
    /// Seconds without a press or an advance before Process turns the next dot as a hint; the
    /// elapsed time is measured from time.
    /// </summary>
    private float delta = 3f;
    /// <summary>
    /// Gates the advance sound. Point sets it true on each step, and f_SoundEffect clears it a
    /// frame after playing. So a step plays one sound, even though the scale tween carrying the
    /// sound is restarted every frame.
    /// </summary>
    public bool once = true;

    public  List<AudioClip> ml_AudioClips = new List<AudioClip>();
    public  List<Vector3> ml_ObjPos = new List<Vector3>();
    public  List<float> ml_ObjScl = new List<float>();
    public  List<Particle> particles = new List<Particle>();
    public List<GameObject> ml_prefabs_image = new List<GameObject>();
    [System.Serializable]
    public struct LevelPref
    {
        public string[,] positionsPoint;
    }

    ///---Configuration for open of all point---///
    public static int maxOpenLevels = 15;

    ///---Post tip for touch---///
    public int ActiveNumber
    {
        // -1 means no dot has been pressed since Init or Release. Otherwise it is the index of the
        // dot whose line follows the finger; the dots before it are already connected.
        get { return activeNumber; }
        set { activeNumber = value; }
    }
    ///---Condition of the completion of the game---///
    public bool Finish
    {
        get { return finish; }
        set
        {
            // Setting Finish also raises processFinish. That makes the next Process call
            // FinishActive, which clears processFinish again, so it runs once per finish.
            finish = value;
            processFinish = value;
        }
    }
    ///---Line by the low array---///
    public bool Direction
    {
        get { return direction; }
        set { direction = value; }
    }
    ///---Condition of the beginning of the game---///
    public bool Start
    {
        get { return start; }
        set { start = value; }
    }
    ///---Conditions at which need to draw a point---///
    public int NumberText
    {
        get { return numberText; }
        set { numberText = value; }
    }
    ///---The point numbers---///
    public int FirstPointNumber
    {
        get { return firstPointNumber; }
        set { firstPointNumber = value; }
    }
    public int LastPointNumber
    {
        get { return lastPointNumber; }
        set { lastPointNumber = value; }
    }
    ///---Number of hidden points---///
    public int CountPoint
    {
        get { return countPoint; }
        set { countPoint = value; }
    }
    ///---Active point for motion by mouse or finger---///
    public bool ActiveTouch
    {
        get { return activeTouch; }
        set { activeTouch = value; }
    }
    #endregion

    ///---Editable---///
    #region Editable
    public LevelPref[] arrayLevelPoint;
    private int countPoint;
    private bool finish;
    private bool activeTouch;
    private bool direction;
    private int numberText;
    private bool start;
    private int activeNumber;
    private int firstPointNumber;
    private int PointNumber;
    private int lastPointNumber;
    private GameObject[] temp;
    public int level;
    public float animationSpeed;
    public GameObject background;
    public TextAsset jsn;
    public GameObject objectMal;
    public Sprite arraySpriteFon;
    public GameObject listPoint;
    public GameObject[] points;
    public GameObject body;
    public GameObject pointPrefab;
    public GameObject efectsFinish;
    private bool startGame;
    public GameObject process;
    public GameObject text;
    private float timeSp;
    private bool processFinish;
    private GameObject[] efects;
    public GameObject shadow;
    private Vector2[] arrayPositionPointsJs; // position of point in JSON
    private GameObject gmoBluePoint;
    public GameObject anime1;
    private int startPoint;
    private GameObject mv_partObj;
    private float time;
    public AudioSource mv_audio;
    public GameObject image;
    public GameObject clock;
    public GameObject mv_button;
    public GameObject mv_fon_melody;
    #endregion
    
    ///---Normal---///
    #region Normal

    static bool load=false;
    static int partForLoad;
    private void Awake()
    {
        // Removing the handler before adding it keeps a single subscription of the static handler
        // when the scene is loaded again.
        RateMePlugin.RateMeModule.OnDialogueShown -=f_DeInteractible;
        RateMePlugin.RateMeModule.OnDialogueShown += f_DeInteractible;

        ManagerGoogle.Instance.DestroyBannerAd();
        ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_SmartBanner, AdmobAd.AdLayout.Bottom_Centered);
        GoogleAnalytics.Instance.LogScreen("contours");

        // Plays one of the first four AudioSources at random, since integer Random.Range excludes
        // 4. So mv_fon_melody needs at least four of them.
        mv_fon_melody.GetComponents<AudioSource>() [UnityEngine.Random.Range(0, 4) ].Play();

        InputManager.Instance.Init();
        Instance = this;
        mv_button.gameObject.SetActive(false);
        // The level index is set by the selection screen, or by the next button before it reloads
        // the scene. It picks the entries in every per-level list.
        level = C_ChoiseImagePoint.id_level;
        objectMal.transform.position = ml_posObj[level];
        objectMal.transform.localScale = ml_sclObj[level];
        // Marks as many gallery items openable as the stored count says, starting from index 0, so
        // ml_prefabs_image must be at least that long. The count is read before f_Load below
        // raises it, so a raise only shows on a later load.
        for (int i = 0; i < PlayerPrefs.GetInt("ContoursLevelsOpen"); i++)
        {
            ml_prefabs_image[i].gameObject.GetComponent<Assets.scripts.MainMenu.Map.GaleryItem>().canOpen = true;
        }
        Init();
        // The flag is set by f_SetLoadParams before the scene loads. f_Load applies the pending
        // amount once and clears the flag.
        if (load)
        {
            f_Load();
        }
    }


    /// <summary>
    /// Call it when rase me dialog shown
    /// </summary>
    private static void f_DeInteractible(bool enab)
    {
        // The small banner is shown again only when the dialog handler receives false.
        if (!enab)
        {
            ManagerGoogle.Instance.ShowSmallBanner();
        }
    }
    public static void f_SetLoadParams(int a)
    {
        
        partForLoad = a;
        load = true;
    }

    public void f_Load()
    {
        // Adds the pending amount to the stored count; for example, a stored 3 plus partForLoad 2
        // gives 5. A missing key reads as 0.
        PlayerPrefs.SetInt("ContoursLevelsOpen", PlayerPrefs.GetInt("ContoursLevelsOpen")+ partForLoad);
        load = false;
    }
  
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
            {
                RaycastHit hit;
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // Uses a 3D raycast of up to 500 units, so tappable items need 3D colliders; the
                // dots' CircleCollider2D components are never hit by it.
                if (Physics.Raycast(ray, out hit, 500.0f))
                {
                    if (hit.collider.gameObject.tag == "anime")
                    {
                        hit.collider.gameObject.GetComponent<AudioSource>().Play();
                        GameObject efect = Instantiate(anime1, hit.collider.gameObject.transform.position, Quaternion.identity) as GameObject;
                    }
                    if (hit.collider.tag == "next")
                    {
                        
                    
                    mv_button.gameObject.SetActive(false);
                    ManagerGoogle.Instance.ShowFullscreenBanner();
                    // Moves to the next picture only if it exists and is marked openable,
                    // otherwise wraps to 0. For example, id_level 3 with 10 items gives 4 if item
                    // 4 is openable and 0 if it is locked. Either way the scene named point is
                    // loaded again, and its Awake reads the new index.
                    if(C_ChoiseImagePoint.id_level + 1 < ml_prefabs_image.Count && ml_prefabs_image[C_ChoiseImagePoint.id_level+1].gameObject.GetComponent<Assets.scripts.MainMenu.Map.GaleryItem>().canOpen)
                        {
                        print ("1");
                        C_ChoiseImagePoint.id_level++;
                        StartCoroutine(c_Rotate("point"));
                    }
                        else
                        {
                        print("2");
                        C_ChoiseImagePoint.id_level = 0;
                        StartCoroutine(c_Rotate("point"));
                    
                        }

                        hit.collider.gameObject.GetComponent<AudioSource>().Play();
                    }
                }
            }

       

        // Escape returns to menu_point. When ShowDialogue returns true, it goes through the rate
        // scene instead, with nextScene set to menu_point.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ManagerGoogle.Instance.DestroyBannerAd();
            ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
            if (RateMePlugin.RateMeModule.Instance.ShowDialogue(true, false))
            {
                RateMePlugin.RateMeModule.Instance.nextScene = "menu_point";
                Application.LoadLevel("RateMeScene");
            }
            else
            {
                ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
                ManagerGoogle.Instance.ShowFullscreenBanner();
                Application.LoadLevel("menu_point");
            }
        }
        InputManager.Instance.Process();
        Process();
    }

    /// <summary>
    /// Rebuilds the level: removes old effects and dots, calls Play to spawn new ones, then resets
    /// the touch state. The order matters, because Play sets activeTouch true and the reset after
    /// it turns it off again. So the line follows the finger only after a press.
    /// </summary>
    public override void Init()
    {
        startPoint = 0;
        numberText = 1;
        // The full picture starts transparent and becomes visible only in FinishActive.
        objectMal.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0f);
        start = false;
        for (int j = 0; j < efects2.Count; j++)
        {
            Destroy(efects2[j]);
        }
        for (int i = 0; i < points.Length; i++)
        {
            Destroy(points[i]);
        }
        efects = new GameObject[4];
        startGame = false;
        timeSp = 1f;
        processFinish = false;
        Play();
        direction = false;
        firstPointNumber = -1;
        activeTouch = false;
        finish = false;
        activeNumber = -1;
        lastPointNumber = -1;
        // countPoint was just set by Play, so this covers every new dot. Both ends of each line
        // are put on its own dot at z -1, so no line shows until a drag.
        for (int j = 0; j < countPoint; j++)
        {
            points[j].GetComponent<LineRenderer>().SetPosition(0, new Vector3(points[j].transform.position.x, points[j].transform.position.y, -1f));
            points[j].GetComponent<LineRenderer>().SetPosition(1, new Vector3(points[j].transform.position.x, points[j].transform.position.y, -1f));
        }
    }
    public void SaveLevelsToJson()
    {
        // Row 0 holds x and row 1 holds y, one column per dot, which is the same layout Play reads
        // from PositionsPoints.
        arrayLevelPoint[level].positionsPoint = new string[2, points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            arrayLevelPoint[level].positionsPoint[0, i] = points[i].transform.position.x.ToString();
            arrayLevelPoint[level].positionsPoint[1, i] = points[i].transform.position.y.ToString();
        }
        SaveToJson();
    }
    public void SaveToJson()
    {
    }

    public void LevelSave()
    {
    }
    #endregion

    #region Play
    /// <summary>
    /// Spawns one dot per JSON entry for the current level and places the level's picture parts
    /// under the contours object. The locals text and temp hide the fields of the same names.
    /// </summary>
    private void Play()
    {
        ///---Detect parameters from JSON---///
        Transform parent = GameObject.Find("contours").transform;

        parent.localScale = Vector3.one;
        parent.position = Vector3.zero;

        shadow.SetActive(false);

        int CountPointActive = 0;
        JsonData text = JsonMapper.ToObject(jsn.text);

        int temp = 0;
        // The JSON needs level[level].CountPoint, plus PositionsPoints with x values in row 0 and
        // y values in row 1, each with at least CountPoint entries.
        temp = int.Parse(text["level"][level]["CountPoint"].ToString());
        CountPoint = temp;
        points = new GameObject[CountPoint];
        arrayPositionPointsJs = new Vector2[temp];
        for (int j = 0; j < temp; j++)
        {
            arrayPositionPointsJs[j].x = float.Parse(text["level"][level]["PositionsPoints"][0][j].ToString());
            arrayPositionPointsJs[j].y = float.Parse(text["level"][level]["PositionsPoints"][1][j].ToString());
        }

        objectMal.GetComponent<SpriteRenderer>().sprite = arraySpriteObj[level];

        objectMal.transform.localScale = ml_sclObj[level];


        background.GetComponent<SpriteRenderer>().sprite = arraySpriteFon;


        for (int i = 0; i < temp; i++)
        {
            // Dots sit at z -2 and their lines at z -1. Each collider stays off until all dots
            // exist, and Number matches the array index.
            points[i] = Instantiate(pointPrefab, new Vector3(arrayPositionPointsJs[i].x, arrayPositionPointsJs[i].y, -2f), Quaternion.identity) as GameObject;
            points[i].GetComponent<CircleCollider2D>().enabled = false;
            points[i].GetComponent<Point>().Number = i;
            points[i].transform.parent = listPoint.transform;
            // Every dot starts at zero scale. Only dot 0 grows here, after 0.5 s with a bounce;
            // Process grows each later dot as the drawing reaches it.
            points[i].transform.localScale = new Vector3(0, 0, 0);

            if (i < 1)
            {
                points[i].transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBounce).SetDelay(0.5f + i * 0.2f).OnComplete(delegate
                {

                });
            }
            CountPointActive++;
            // This is true only on the last iteration, so the block runs once, after every dot
            // exists.
            if (CountPointActive == CountPoint)
            {
                startGame = true;
                ChackColliderPoint(true);
                activeTouch = true;
                if (mv_partObj != null)
                {
                    Destroy(mv_partObj);
                }
                // Any previous parts copy is replaced. Process later shows child activeNumber-1 of
                // this copy as the drawing advances, so the copy needs a child for each of those
                // indices.
                mv_partObj = Instantiate(ml_ObjectParts[level], ml_ObjectParts[level].transform.position, Quaternion.identity) as GameObject;
                mv_partObj.transform.parent = parent;

                // Only the y of ml_ObjPos is used; the container's x and z keep the zero position
                // set above.
                parent.position = new Vector3(parent.position.x, ml_ObjPos[level].y, parent.position.z);
                parent.localScale = new Vector3(ml_ObjScl[level], ml_ObjScl[level], parent.localScale.z);
            }
        }
        // Needs at least two dots. Dot 1's collider is switched off again here, and Process turns
        // it back on whenever a touch is active.
        points[1].GetComponent<CircleCollider2D>().enabled = false;
    }
    #endregion

    #region Release
    /// <summary>
    /// Tears the level down without rebuilding it. It clears the background's children, resets the
    /// touch state, collapses and destroys every dot and leaves points null, so Init must run
    /// before drawing resumes. DOTween.KillAll stops every running tween, not only this class's.
    /// </summary>
    public override void Release()
    {
        // Destroy takes effect at the end of the frame, so the child count does not shrink while
        // this loop runs.
        for (int i = 0; i < background.transform.GetChildCount(); i++)
        {
            Destroy(background.transform.GetChild(i).gameObject);
        }
        numberText = 1;
        objectMal.transform.localScale = ml_sclObj[level];
        direction = false;
        firstPointNumber = -1;
        activeNumber = -1;
        lastPointNumber = -1;
        activeTouch = false;
        finish = false;
        countPoint = points.Length;

        for (int j = 0; j < points.Length; j++)
        {
            points[j].GetComponent<LineRenderer>().SetPosition(0, new Vector3(points[j].transform.position.x, points[j].transform.position.y, -1f));
            points[j].GetComponent<LineRenderer>().SetPosition(1, new Vector3(points[j].transform.position.x, points[j].transform.position.y, -1f));
        }
        for (int i = 0; i < points.Length; i++)
        {
            Destroy(points[i]);
        }
        points = null;
        DOTween.KillAll();

    }
    #endregion

    ///---Normal---///
    #region Normal
    public void CentrPositionsLine(int index)
    {
        // Snaps the line coming into dot index onto that dot, hides the dot and restarts the hint
        // timer. For index 0 the incoming line is the last dot's, which closes the loop: with 5
        // dots, index 0 ends points[4]'s line on points[0].
        if (index == 0)
        {
            points[points.Length - 1].GetComponent<LineRenderer>().SetPosition(1, new Vector3(points[index].transform.position.x, points[index].transform.position.y, -1f));
            points[index].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            time = Time.time;
        }
        else
        {
            points[index - 1].GetComponent<LineRenderer>().SetPosition(1, new Vector3(points[index].transform.position.x, points[index].transform.position.y, -1f));
            points[index].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
            time = Time.time;
        }
    }
    public void Takeover()
    {
        // Reverses the drawing order. It renumbers the dots so that Number equals Length-1-i, maps
        // the start through the new numbers, then reverses the array so the index equals Number
        // again. With 5 dots and start 0, old dot 0 becomes number and index 4, giving start 4 and
        // goal 3. Old dot 4 becomes number and index 0. The activeNumber set here is start+1, and
        // Point's caller then sets it to 0.
        int tempint = points.Length - 1;
        for (int i = 0; i < points.Length; i++)
        {
            points[i].GetComponent<Point>().Number = tempint--;
        }

        firstPointNumber = points[firstPointNumber].GetComponent<Point>().Number;
        lastPointNumber = firstPointNumber - 1;
        print(firstPointNumber + " " + lastPointNumber);
        // Wraps the goal from -1 to the last number, the same way Point does on the first press.
        if (lastPointNumber == -1)
        {
            lastPointNumber = countPoint - 1;
        }
        activeNumber = firstPointNumber + 1;

        temp = new GameObject[points.Length];
        int k = 0;
        for (int i = points.Length - 1; i >= 0; i--)
        {
            temp[k] = points[i];
            k++;
        }
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = temp[i];
          
        }
    }
    private void FinishActive()
    {
        // Runs once per finish from Process. It hides the parts copy and the lines on both sides
        // of activeNumber, then grows the picture to its level scale over 1 s. When that ends, it
        // plays a sound, hides every dot, spawns anime1 and pops in the next button.
        processFinish = false;
        objectMal.transform.localScale = new Vector3 (0, 0 ,0);
        objectMal.transform.localPosition = ml_posObj[level];
        objectMal.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 1f);
        Destroy(gmoBluePoint);
        mv_partObj.SetActive(false);
        points[activeNumber - 1].GetComponent<LineRenderer>().SetColors(new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 0f));
        points[activeNumber].GetComponent<LineRenderer>().SetColors(new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 0f));
        objectMal.transform.DOScale(new Vector3(ml_sclObj[level].x, ml_sclObj[level].y, ml_sclObj[level].z), 1f).SetEase(Ease.OutBounce).OnComplete(delegate
        {
            SoundController.Instance.f_PlaySound(new []{ 33 });

            for (int i = 0; i < countPoint; i++)
            {
                points[i].SetActive(false);
            }
            GameObject efect = Instantiate(anime1, anime1.transform.position, Quaternion.identity) as GameObject;
            mv_button.gameObject.SetActive(true);
            // The button's scale is saved before it is zeroed, so the tween returns the button to
            // its scene-set size before the punch.
            Vector3 scl = mv_button.transform.localScale;
            mv_button.transform.localScale = Vector3.zero;
            mv_button.transform.DOScale(scl, 0.5f).OnComplete(delegate
            {
                mv_button.transform
                    .DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 10, 1f);
            });
            process.GetComponent<AudioSource>().Play();
        });
    }
   
    private void Efects()
    {

        int countEfects = 4;
        float time = 0.3f, time2 = 0.2f;

        for (int i = 0; i < countEfects; i++)
        {
            int k = i;
            process.transform.DOMove(Vector3.zero, time).SetEase(Ease.OutCirc).SetDelay(time2 + (time2 + time) * i).OnComplete(delegate
            {
                efects[k] = Instantiate(efectsFinish, new Vector3(UnityEngine.Random.Range(-6f, 6f), UnityEngine.Random.Range(3.6f, 0f), -2f), Quaternion.identity) as GameObject;
                efects[k].transform.parent = background.transform;
            });
        }

    }
    private void ChackColliderPoint(bool value)
    {
        // Switches the colliders of the first countPoint dots on or off together.
        if (value)
        {
            for (int i = 0; i < countPoint; i++)
            {
                points[i].GetComponent<CircleCollider2D>().enabled = true;
            }

        }
        else
        {
            for (int i = 0; i < countPoint; i++)
            {
                points[i].GetComponent<CircleCollider2D>().enabled = false;
            }
        }
    }
#endregion

    #region Process
    public override void Process()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Any press restarts the hint timer, even a press whose raycast hits nothing.
            time = Time.time;
            Ray ray1 = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit1;
            if (!Physics.Raycast(ray1, out hit1, 500f))
            {
                return;
            }
            // Takes the same exit path as Escape in Update, except that the banner is reloaded
            // only when the rate dialog is not shown.
            if (hit1.collider.tag == "exit")
            {
                ManagerGoogle.Instance.DestroyBannerAd();
                hit1.collider.gameObject.GetComponent<AudioSource>().Play();
                if (RateMePlugin.RateMeModule.Instance.ShowDialogue(true, false))
                {
                    RateMePlugin.RateMeModule.Instance.nextScene = "menu_point";
                    Application.LoadLevel("RateMeScene");
                }
                else
                {
                    ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
                    ManagerGoogle.Instance.ShowFullscreenBanner();
                    Application.LoadLevel("menu_point");
                }
              
            }
             
        }
        if (startGame)
        {
            // Counts down per call, not per second: from 1 in steps of 0.01, startGame clears
            // after about 100 frames.
            timeSp = timeSp - 0.01f;
            if (timeSp <= 0)
            {
                startGame = false;
            }
        }
        if (!finish)
        {
            // Drawing runs only after a dot has been pressed and until Finish is set.
            if (activeNumber >= 0)
            {
                if (activeTouch)
                {
                    points[1].GetComponent<CircleCollider2D>().enabled = true;
                    points[activeNumber].GetComponent<LineRenderer>().SetPosition(1, new Vector3(InputManager.Instance.GetTouchPosition().x, InputManager.Instance.GetTouchPosition().y, -1f));
                    // Applies to every dot except the last. Dot 0 is hidden once it is left. For
                    // later dots, the matching picture part is shown and the previous dot's
                    // straight line is made transparent.
                    if (activeNumber < points.Length - 1)
                    {
                        if (activeNumber == 0)
                        {
                            points[activeNumber].GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 0f);
                        }
                        if (activeNumber > 0)
                        {
                            mv_partObj.transform.GetChild(activeNumber - 1).gameObject.SetActive(true);
                            points[activeNumber - 1].GetComponent<LineRenderer>().SetColors(new Color(1f, 1f, 1f, 0f), new Color(1f, 1f, 1f, 0f));
                        }
                        print("lol");
                        // Grows the next dot into view. This tween is restarted on every frame
                        // with a touch, so its sound callback is limited by once.
                        points[activeNumber + 1].transform.DOScale(new Vector3(1, 1, 1), 0.3f).SetEase(Ease.OutBounce).OnComplete(delegate
                        {
                            if (once)
                            {
                                StartCoroutine(f_SoundEffect());
                            }
                        });
                    }
                    // After delta (3) seconds without a press or an advance, the next dot turns
                    // 180 degrees over 1 s. Resetting time makes the next turn come another 3 s
                    // later.
                    if (time + delta < Time.time && activeNumber < points.Length - 1)
                    {
                        points[activeNumber + 1].transform.DORotate(new Vector3(0, 0, points[activeNumber + 1].transform.eulerAngles.z + 180), 1f);
                        time = Time.time;
                    }

                }
                else
                {
                    // Without a touch, the active line collapses back onto its own dot.
                    points[activeNumber].GetComponent<LineRenderer>().SetPosition(1, new Vector3(points[activeNumber].transform.position.x, points[activeNumber].transform.position.y, -1f));
                }
            }
        }
        else if (processFinish)
        {
            ChackColliderPoint(false);
            FinishActive();
        }
      
    }

    IEnumerator f_SoundEffect()
    {
        // Picks clip 1 or 2, since integer Random.Range excludes 3, and also asks SoundController
        // for a sound in the 36 to 42 range. once is cleared only after one frame.
        mv_audio.clip = ml_AudioClips[Random.Range(1, 3)];
        SoundController.Instance.f_PlaySoundAtRange(36, 42);
        mv_audio.GetComponent<AudioSource>().Play();
        yield return null;
        once = false;
    }

    #endregion

    public IEnumerator c_Rotate(string level)
    {
        // Shows the loading image and a fullscreen ad, then loads the named scene asynchronously.
        // Until loading ends, it turns the clock by -90 degrees per second each frame. The
        // parameter level hides the field of the same name.
        image.SetActive(true);
        ManagerGoogle.Instance.ShowFullscreenBanner();
        AsyncOperation async = Application.LoadLevelAsync(level);
            while (!async.isDone)
            {
            Debug.Log(async.isDone);

            clock.transform.eulerAngles += new Vector3(0f, 0f, -90f) * Time.deltaTime;

            yield return true;
            }
    }
}
