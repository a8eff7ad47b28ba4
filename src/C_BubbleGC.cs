/*
 * Runs a bubble-popping round: a pool of bubbles rises from spawn points, tapping one bursts it
 * and sometimes releases a toy, and after six toys a basket drops so the player can drag the toys
 * into it. Update releases idle bubbles at a shrinking interval through the f_Fly coroutine, and
 * f_Key_Control handles taps, drags and drops. f_SetEndPos, f_FlyBusket and f_FlyBusketUp carry
 * the round from the last burst to the basket going down and coming back up. Shared statics drive
 * these phases: block halts bubbles and toy releases, sbor marks the basket as down, and
 * toys_count counts toys released but not yet placed. Start resets them because static fields keep
 * their values across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class C_BubbleGC : MonoBehaviour
{
    public List<GameObject> ml_BubbleChild = new List<GameObject>();
    public List<GameObject> ml_InstantObj = new List<GameObject>();
    public List<Sprite> ml_BubbleSpr = new List<Sprite>();
    public List<Vector3> ml_windowsPos = new List<Vector3>();
    public List<int> ml_repeatToy = new List<int>(); // якшо присутний елемент, то яшоньки вже закінчились.
    public GameObject ml_BubbleParent;
    public float max_creation;
    /// <summary>
    /// This is the gap in seconds between bubble releases. Update lowers it by 0.1 on each release
    /// while it is above max_creation.
    /// </summary>
    public float t_multipl = 0.1f;
    private float m_time;
    public int countBubbles = 20;
    public List<GameObject> ml_Toys = new List<GameObject>();
    public List<Vector3> ml_ToysBusPos = new List<Vector3>();
    public List<AudioClip> ml_AudioClips = new List<AudioClip>();
    public GameObject mv_Basket;
    public float mv_speedScale;
    /// <summary>
    /// Holds the basket's local x and z at the lowered height. The drop test in f_Key_Control
    /// compares toys against this x and z at y -2.8.
    /// </summary>
    public static Vector3 end_busk;
    public static bool block = false;
    public static int toys_count = 0;
    public static bool sbor = false;
    public static List<GameObject> ml_ToysBasket = new List<GameObject>();
    public Vector3 mv_startScale;
    public GameObject active_gmo;
    /// <summary>
    /// The basket's starting world position, captured in Start; f_FlyBusketUp returns the basket to
    /// it.
    /// </summary>
    public static Vector3 pos_bask;
    public static bool upMouse = true;
    public GameObject anime1, anime2;
    public static int maxOpenLevels = 3;
    /// <summary>
    /// Set by f_SetLoadParams before the scene starts, and applied once by Start through f_Load.
    /// </summary>
    private static bool load;
    private static int partForLoad;
    public AudioSource mv_audio;
    public GameObject mv_fon_melody;


    void Start()
    {
        SoundController.Instance.f_PlaySound(new int[] { 26, 27 }, false, 0);
        ManagerGoogle.Instance.DestroyBannerAd();
        ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_SmartBanner, AdmobAd.AdLayout.Bottom_Centered);

        GoogleAnalytics.Instance.LogScreen("bubble");
        // Plays one of the first four AudioSources on mv_fon_melody at random, so the object needs
        // at least four.
        mv_fon_melody.GetComponents<AudioSource>()[UnityEngine.Random.Range(0, 4)].Play();
        end_busk = new Vector3(mv_Basket.transform.localPosition.x, -0.5f, mv_Basket.transform.localPosition.z);
        CK_LoadData.f_LoadData(ml_BubbleSpr, "Bubles");
        // Without this reset, a reloaded scene would start with the previous round's count and
        // flags.
        toys_count = 0;
        upMouse = true;
        block = false;
        sbor = false;
        pos_bask = mv_Basket.transform.position;
        ml_ToysBasket.Clear();
        m_time = Time.time;
        f_InitBubble();
        if (load)
        {
            f_Load();
        }
    }

    /// <summary>
    /// This is static so it can be called before the scene exists; the next Start sees load and
    /// applies partForLoad once.
    /// </summary>
    public static void f_SetLoadParams(int b)
    {
        partForLoad = b;
        load = true;
    }

    public void f_Load()
    {
        for (int i = PlayerPrefs.GetInt("BubbleLevelsOpen"); i < PlayerPrefs.GetInt("BubbleLevelsOpen") + partForLoad; i++)
        {

        }
        // Adds partForLoad to the stored BubbleLevelsOpen count (3 stored and 2 passed gives 5),
        // then clears load so later scene starts skip it.
        PlayerPrefs.SetInt("BubbleLevelsOpen", PlayerPrefs.GetInt("BubbleLevelsOpen") + partForLoad);
        load = false;
    }

    void Update()
    {
        f_ButtonController();
        f_Key_Control();

        if (m_time + t_multipl < Time.time && !block)
        {
            // Если время прошло и мы не запрещаем вызов шаров стартового положения - вызываем шар
            int r = Random.Range(0, countBubbles);
            // A busy pick is skipped without resetting m_time, so another random bubble is tried
            // on the next frame.
            if (!ml_BubbleChild[r].GetComponent<C_Bubble>().isBusy)
            {
                // Restores the collider and opacity that f_SetEndPos turned off when this bubble
                // last burst.
                ml_BubbleChild[r].GetComponent<BoxCollider2D>().enabled = true;
                ml_BubbleChild[r].GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 1f);
                StartCoroutine(f_Fly(ml_BubbleChild[r]));
                ml_BubbleChild[r].GetComponent<C_Bubble>().isBusy = true;
                m_time = Time.time;
                // The interval drops in 0.1 steps only while it is above max_creation, so it can
                // settle up to 0.1 below it.
                if (t_multipl > max_creation)
                {
                    t_multipl -= 0.1f;
                }
            }
        }
    }

    #region управление воздушными шарами и бьющейся посудой
    void f_Key_Control()
    {
        // One click runs a 3D raycast for toys and "anime" objects and a 2D point test for
        // bubbles; with a zero direction, Physics2D.Raycast reports only colliders under the
        // cursor.
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            RaycastHit h;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out h, 500))
            {
                // A clicked toy becomes active_gmo, which the drag and release blocks below act
                // on.
                if (h.collider.gameObject.tag == "toy")
                {
                    active_gmo = h.collider.gameObject;
                }
                else if (h.collider.gameObject.tag == "anime")
                {
                    // An "anime" hit plays the AudioSource on its parent and spawns anime1 or
                    // anime2 there; Random.Range(0, 2) yields 0 or 1.
                    h.collider.gameObject.transform.parent.GetComponent<AudioSource>().Play();
                    int i = Random.Range(0, 2);
                    GameObject gmo;
                    if (i == 0)
                    {
                        gmo = Instantiate(anime1, h.collider.gameObject.transform.position, Quaternion.identity) as GameObject;
                    }
                    else if (i == 1)
                    {
                        gmo = Instantiate(anime2, h.collider.gameObject.transform.position, Quaternion.identity) as GameObject;
                    }
                }
            }
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.tag == "bubble")
                {
                    // The bubble needs at least three AudioSources, and one is picked at random.
                    hit.collider.gameObject.GetComponents<AudioSource>()[Random.Range(0, 3)].Play();
                    SoundController.Instance.f_PlaySoundAtRange(36, 42);
                    // r runs from 0 to 3, so one burst in four tries to release a toy.
                    int r = Random.Range(0, 4);

                    if (r == 0)
                    {
                        if (block)
                        {
                            active_gmo = null;
                        }
                        if (!block)
                        {
                            toys_count++;
                            // The sixth released toy sets block, which stops new bubbles in Update
                            // and further releases here until f_FlyBusketUp recomputes it.
                            if (toys_count == 6)
                            {
                                block = true;
                            }
                            else
                            {
                                block = false;
                            }

                            int rand = Random.Range(0, ml_Toys.Count);
                            // Redraws until it gets an index not used this round. ml_Toys must
                            // hold more entries than ml_repeatToy, or this loop never ends;
                            // ml_repeatToy is only cleared in f_FlyBusketUp.
                            while (ml_repeatToy.Contains(rand))
                            {
                                rand = Random.Range(0, ml_Toys.Count);
                            }
                            ml_repeatToy.Add(rand);

                            GameObject gmo = Instantiate(ml_Toys[rand], hit.collider.gameObject.transform.position, Quaternion.identity) as GameObject;
                            // The toy is launched upward and toward x = 0: one spawned right of
                            // center gets x velocity -2, and one at or left of center gets +2.
                            if (gmo.transform.localPosition.x > 0)
                            {
                                gmo.GetComponent<Rigidbody>().velocity = new Vector3(-2f, 2f, 0f);
                            }
                            else
                            {
                                gmo.GetComponent<Rigidbody>().velocity = new Vector3(2f, 2f, 0f);
                            }
                            // Released toys wait in ml_InstantObj until f_FlyBusket drops one of
                            // them into the basket.
                            ml_InstantObj.Add(gmo);
                        }
                    }

                    int i = Random.Range(0, 2);
                    GameObject gm;
                    if (i == 0)
                    {
                        gm = Instantiate(anime1, hit.collider.gameObject.transform.position, Quaternion.identity) as GameObject;
                    }
                    else if (i == 1)
                    {
                        gm = Instantiate(anime2, hit.collider.gameObject.transform.position, Quaternion.identity) as GameObject;
                    }

                    // Hides the burst bubble and later sends it back to the idle pool.
                    StartCoroutine(f_SetEndPos(hit.collider.gameObject, i));
                }
            }
        }

        // Dragging works only while all toys are out (block) and the basket is down (sbor); the
        // toy turns kinematic and C_Toy.f_Move moves it.
        if (Input.GetMouseButton(0) && block && sbor)
        {
            if (active_gmo != null)
            {
                if (active_gmo.CompareTag("toy"))
                {
                    upMouse = false;
                    active_gmo.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                    active_gmo.gameObject.GetComponent<C_Toy>().f_Move();
                }
            }
        }

        if (active_gmo != null)
        {
            if (active_gmo.tag != "bubble" && Input.GetMouseButtonUp(0) && sbor)
            {
                // A release within 1.25 units of the drop point places the toy: it is frozen, its
                // collider is turned off, it moves to its slot by id, and toys_count drops by one.
                if (Vector3.Distance(active_gmo.transform.localPosition, new Vector3(end_busk.x, -2.8f, end_busk.z)) < 1.25f)
                {
                    SoundController.Instance.f_PlaySoundAtRange(36, 42);
                    upMouse = false;
                    toys_count -= 1;
                    print(toys_count);
                    active_gmo.GetComponent<Rigidbody>().useGravity = false;
                    active_gmo.GetComponent<Rigidbody>().isKinematic = true;
                    active_gmo.GetComponent<BoxCollider>().enabled = false;

                    f_SetPosition(active_gmo, active_gmo.GetComponent<C_Toy>().id);

                    ml_ToysBasket.Add(active_gmo);
                    // At zero, every released toy is in the basket, so clip 0 plays and the basket
                    // rises.
                    if (toys_count == 0)
                    {
                        active_gmo = null;
                        mv_audio.clip = ml_AudioClips[0];
                        mv_audio.Play();
                        StartCoroutine(f_FlyBusketUp());
                    }
                }
                else
                {
                    // A miss plays sound 43 and hands the toy back to physics so it falls.
                    SoundController.Instance.f_PlaySound(new int[] { 43 });
                    active_gmo.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    upMouse = true;
                }

                active_gmo = null;
            }
        }
        // C_Toy.up can also send the basket back up. f_FlyBusketUp clears the flag before its
        // first yield, so each request starts only one coroutine.
        if (C_Toy.up)
        {
            active_gmo = null;
            mv_audio.clip = ml_AudioClips[0];
            mv_audio.Play();
            StartCoroutine(f_FlyBusketUp());
        }
    }

    /// <summary>
    /// Returns an object to normal physics by undoing the kinematic, gravity-off state that
    /// dragging and placing apply.
    /// </summary>
    void f_Col(GameObject gmo)
    {
        gmo.GetComponent<Rigidbody>().useGravity = true;
        gmo.GetComponent<Rigidbody>().isKinematic = false;
    }
    #endregion
    void f_InitBubble()
    {
        for (int i = 0; i < countBubbles; i++)
        {
            // The sprite index runs from 0 to 14, so ml_BubbleSpr (filled by CK_LoadData in Start)
            // needs at least 15 sprites; the spawn point is one of the first two ml_windowsPos
            // entries.
            int r = Random.Range(0, 15);
            GameObject gmo = Instantiate(ml_BubbleParent, ml_windowsPos[Random.Range(0, 2)], Quaternion.identity) as GameObject;
            gmo.GetComponent<SpriteRenderer>().sprite = ml_BubbleSpr[r];
            gmo.name = "bubble" + i;
            f_setStartScale(gmo, mv_startScale);
            // C_Bubble.Start later records this spawn point as the home that f_SetStartPos
            // restores.
            ml_BubbleChild.Add(gmo);
        }
    }

    #region управление полетом обьектов
    /// <summary>
    /// The rise has two legs at the bubble's own speed. First it moves toward a random x at height
    /// 2 while growing toward unit scale, then toward a new random x at height 4.
    /// </summary>
    IEnumerator f_Fly(GameObject obj)
    {
        float x_pos = f_GeneratePosition(obj);
        obj.SetActive(true);
        float endPoint = 4f;
        // The distance term is just |y - 2|. The y < 2 check also ends this leg at once for a
        // bubble already above 2, such as one f_SetEndPos moved to height 4.
        while ((Vector3.Distance(obj.transform.position, new Vector3(obj.transform.position.x, 2f, obj.transform.position.z)) > 0.05f) && obj.transform.position.y < 2f)
        {
            obj.transform.position = Vector3.MoveTowards(obj.transform.position, new Vector3(x_pos, 2f, obj.transform.position.z), obj.GetComponent<C_Bubble>().speed * Time.deltaTime);
            obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, new Vector3(1f, 1f, 0f), mv_speedScale * Time.deltaTime);
            yield return null;
        }
        x_pos = f_GeneratePosition(obj);
        while (Vector3.Distance(obj.transform.position, new Vector3(obj.transform.position.x, endPoint, obj.transform.position.z)) > 0.05f)
        {
            obj.transform.position = Vector3.MoveTowards(obj.transform.position, new Vector3(x_pos, endPoint, obj.transform.position.z), obj.GetComponent<C_Bubble>().speed * Time.deltaTime);
            obj.transform.localScale = Vector3.Lerp(obj.transform.localScale, new Vector3(1f, 1f, 0f), mv_speedScale * Time.deltaTime);
            yield return null;
        }
        // Reaching height 4 covers both a full rise and a burst bubble that f_SetEndPos moved
        // there; either way the bubble goes home and is deactivated.
        if (Vector3.Distance(obj.transform.position, new Vector3(obj.transform.position.x, endPoint, obj.transform.position.z)) < 0.05f)
        {
            f_SetStartPos(obj);
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// f_SetEndPos starts this after a burst once block is set. It waits a second, then lowers the
    /// basket to y -0.5.
    /// </summary>
    IEnumerator f_FlyBusket()
    {
        active_gmo = null;
        yield return new WaitForSeconds(1f);
        while (Vector3.Distance(mv_Basket.transform.position, new Vector3(mv_Basket.transform.position.x, -0.5f, mv_Basket.transform.position.z)) > 0.05f)
        {
            // Each frame the basket covers 0.5*deltaTime of the remaining gap (about 0.8% at 60
            // fps), so it slows as it nears the target until within 0.05.
            mv_Basket.transform.position = Vector3.Lerp(mv_Basket.transform.position, new Vector3(mv_Basket.transform.position.x, -0.5f, mv_Basket.transform.position.z), 0.5f * Time.deltaTime);
            yield return null;
        }
        if (Vector3.Distance(mv_Basket.transform.position, new Vector3(mv_Basket.transform.position.x, -0.5f, mv_Basket.transform.position.z)) < 0.05f)
        {
            SoundController.Instance.f_PlaySound(new int[] { 28 });
            print(mv_Basket.transform.position);
            // Only the first run to arrive acts: it jumps one random released toy into the basket
            // with DOTween (power 1, one jump, one second) and counts it as placed. Setting sbor
            // then stops later runs from doing the same.
            if (!sbor)
            {
                int r = Random.Range(0, ml_InstantObj.Count);
                GameObject toy = ml_InstantObj[r];
                toy.transform.DOJump(new Vector3(mv_Basket.transform.position.x, mv_Basket.transform.position.y, mv_Basket.transform.position.z), 1, 1, 1f).OnComplete(() => f_SetPosition(toy, toy.GetComponent<C_Toy>().id));
                ml_InstantObj[r].GetComponent<AudioSource>().Play();

                toys_count -= 1;
                ml_InstantObj[r].GetComponent<Rigidbody>().useGravity = false;
                ml_InstantObj[r].GetComponent<Rigidbody>().isKinematic = true;
                ml_InstantObj[r].GetComponent<BoxCollider>().enabled = false;
                ml_ToysBasket.Add(ml_InstantObj[r]);
            }

            sbor = true;
            ml_InstantObj.Clear();
        }
    }

    /// <summary>
    /// Moves the basket back to pos_bask at 2 units per second, carrying every toy in ml_ToysBasket
    /// toward the same point.
    /// </summary>
    public IEnumerator f_FlyBusketUp()
    {
        C_Toy.up = false;
        while (Vector3.Distance(mv_Basket.transform.position, pos_bask) > 0.05f)
        {
            mv_Basket.transform.position = Vector3.MoveTowards(mv_Basket.transform.position, pos_bask, 2f * Time.deltaTime);
            foreach (GameObject gmo in ml_ToysBasket)
            {
                gmo.transform.position = Vector3.MoveTowards(gmo.transform.position, pos_bask, 2f * Time.deltaTime);
            }
            yield return null;
        }
        if (Vector3.Distance(mv_Basket.transform.position, pos_bask) < 0.05f)
        {
            sbor = false;
            // block stays set if any released toy was not placed, so bubbles resume only when
            // toys_count is 0; clearing ml_repeatToy lets every toy be picked again.
            block = toys_count != 0;
            ml_repeatToy.Clear();
            foreach (GameObject gmo in ml_ToysBasket)
            {
                Destroy(gmo);
            }
            ml_ToysBasket.Clear();
        }
    }
    #endregion

    /// <summary>
    /// устанавливает scale обьекта
    /// </summary>
    /// <param name="gmo">Обьект.</param>
    /// <param name="v">Новый размер обьекта.</param>
    public void f_setStartScale(GameObject gmo, Vector3 v)
    {
        gmo.transform.localScale = v;
    }

    /// <summary>
    /// orthographicSize is half the view height, and x is half the view width, so the target is
    /// within a third of that on either side. For size 5 on 1920x1080, x is about 8.89 and the
    /// range is about ±2.96.
    /// </summary>
    private float f_GeneratePosition(GameObject obj)
    {
        float y = Camera.main.GetComponent<Camera>().orthographicSize;
        float x = y * Screen.width / Screen.height;
        return UnityEngine.Random.Range(obj.transform.position.x - x / 3f, obj.transform.position.x + x / 3f);
    }
    #region Утсановка обратного положения обьекта
    /// <summary>
    /// Returns a bubble to the idle pool: home position, not busy, starting scale.
    /// </summary>
    public void f_SetStartPos(GameObject gmo)
    {
        gmo.transform.position = gmo.GetComponent<C_Bubble>().mv_startPos;
        gmo.GetComponent<C_Bubble>().isBusy = false;
        f_setStartScale(gmo, mv_startScale);
    }

    /// <summary>
    /// Hides a burst bubble at once and waits twice the start lifetime of its first ml_Particle1
    /// system. It then moves the bubble to height 4, which makes its still-running f_Fly send it
    /// home.
    /// </summary>
    public IEnumerator f_SetEndPos(GameObject gmo, int r)
    {
        float endPoint = 4f;
        gmo.GetComponent<BoxCollider2D>().enabled = false;
        gmo.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f, 0f);
        yield return new WaitForSeconds(2 * gmo.GetComponent<C_Bubble>().ml_Particle1[0].startLifetime);
        gmo.transform.position = new Vector3(gmo.transform.position.x, endPoint, 0f);
        gmo.GetComponent<C_Bubble>().isBusy = false;

        // Each burst that ends while block is set and the basket is not yet down starts
        // f_FlyBusket; the sbor check inside lets only the first run act.
        if (block && !sbor)
        {
            StartCoroutine(f_FlyBusket());
        }
    }

    /// <summary>
    /// Plays the toy's sound. Ids 1 to 6 map to ml_ToysBusPos[0] to [5] on the toy's own C_Toy, and
    /// any other id leaves the position unchanged.
    /// </summary>
    public void f_SetPosition(GameObject gmo, int id)
    {
        gmo.GetComponent<AudioSource>().Play();
        switch (id)
        {
            case 1:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[0];
                break;
            case 2:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[1];
                break;
            case 3:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[2];
                break;
            case 4:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[3];
                break;
            case 5:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[4];
                break;
            case 6:
                gmo.transform.localPosition = gmo.GetComponent<C_Toy>().ml_ToysBusPos[5];
                break;
        }
    }
    #endregion
    #region метод, управляющий выходом на одно из меню, посредством предоставленных кнопок
    /// <summary>
    /// Holding Escape, or clicking a 2D collider tagged "exit", swaps the banner, calls
    /// ShowFullscreenBanner and loads the "mainmenu" scene.
    /// </summary>
    void f_ButtonController()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            ManagerGoogle.Instance.DestroyBannerAd();
            ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
            ManagerGoogle.Instance.ShowFullscreenBanner();
            Application.LoadLevel("mainmenu");
        }
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hit.collider != null && hit.collider.CompareTag("exit"))
            {
                ManagerGoogle.Instance.DestroyBannerAd();
                ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
                ManagerGoogle.Instance.ShowSmallBanner();
                hit.collider.GetComponent<AudioSource>().Play();
                ManagerGoogle.Instance.ShowFullscreenBanner();
                Application.LoadLevel("mainmenu");
            }
        }
    }
    #endregion
}
