/*
 * Runs the scratch-off washing level. Awake takes the level index from C_ChoiseImageClear.id_level
 * and calls Init, which resets MaskCamera with a 90% reveal threshold. Update handles Escape, then
 * InputManager and Process. Process loops scratch sounds while the pointer moves, routes taps on
 * "exit", "next" and "animeb" colliders, and drives MaskCamera until the image is revealed.
 * Animating then shows the next button and finish effects. The static level is shared with
 * MaskCamera, which uses it to pick the dust sprite.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Assets.scripts.MainMenu.Map;

public class Cleaning : BaseController
{
    public static Cleaning Instance;
    bool b_continue = true;


    GameObject obEfects;
    GameObject obEfects2; 
    GameObject finishEfects;

    public SpriteRenderer backgraund;
    public GameObject prefabEfectsFinish;
    public GameObject prefabEfectsFinish2;


    public GameObject process;
    bool finish = false;

    public GameObject ml_Particle1;

    public List<Sprite> levelSprite = new List<Sprite>();
    public List<AudioClip> ml_scratch = new List<AudioClip>();
    public List<AudioClip> ml_audioClips = new List<AudioClip>();

    bool animating;

    static bool load;
    static int partForLoad;

    public GameObject mv_fon_melody;


    public static int level;
    public AudioSource mv_audio;
    public List<GameObject> ml_prefabs_image = new List<GameObject>();

    public static int maxOpenLevels = 19;

    float time;
    Vector3 first_pos;
    bool b_end = false;
	void Awake() 
	{
        // Removing before adding leaves exactly one subscription when the scene reloads. The
        // static handler makes the removal match.
        RateMePlugin.RateMeModule.OnDialogueShown -= f_DeInteractible;
        RateMePlugin.RateMeModule.OnDialogueShown += f_DeInteractible;
      // ml_prefabs_image must hold at least CleaningLevelsOpen entries. This loop uses the count
      // from before f_Load below raises it.
      for (int i = 0; i < PlayerPrefs.GetInt("CleaningLevelsOpen");i++)
      {
        ml_prefabs_image[i].gameObject.GetComponent<GaleryItem>().canOpen = true;
      }
        //скрывает кнопку "далее"
        mv_button.gameObject.SetActive(false);
        ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Bottom_Centered);
        GoogleAnalytics.Instance.LogScreen("cleaning");

        mv_fon_melody.GetComponents<AudioSource>()[Random.Range(0, 4)].Play();

        CK_LoadData.f_LoadData(levelSprite, "Stiralka");
        
        InputManager.Instance.Init();
        Instance = this;

        // level must be set before Init, because Init and MaskCamera.Init both index sprites by
        // it.
        level = C_ChoiseImageClear.id_level;
        Init();

        if (load) f_Load();

	}


    /// <summary>
    /// When the rate dialog event reports false, the small banner is shown again.
    /// </summary>
    private static void f_DeInteractible(bool enab)
    {
        if (!enab)
            ManagerGoogle.Instance.ShowSmallBanner();
    }

    /// <summary>
    /// Unlike the gallery's f_Load, this only raises the saved count and enables no items.
    /// </summary>
    public void f_Load()
    {
            PlayerPrefs.SetInt("CleaningLevelsOpen", PlayerPrefs.GetInt("CleaningLevelsOpen") + partForLoad);
        load = false;
    }

	// Использование - выполняет загрузку очередной сцены стирки
	public override void Init () 
    {
        Release();
		MaskCamera.Instance.Init();
		backgraund.sprite = levelSprite[level];
		// 0.9 means 90% of the mask's pixels must be wiped before the picture is revealed.
		MaskCamera.Instance.SetPercentToShow(0.9f);
		animating = false;
		finish = false;
        b_end = false;
    }

    public static void f_SetLoadParams(int b)
    {
        partForLoad = b;
        load = true;
    }

	// Освобождает ресурсы уровня
	public override void Release()
	{
		MaskCamera.Instance.Release();
        
		Destroy(obEfects);
		Destroy(obEfects2);
	}

	void Update() 
	{
		if (Input.GetKey(KeyCode.Escape))
		{
            if (RateMePlugin.RateMeModule.Instance.ShowDialogue())
            {
                RateMePlugin.RateMeModule.Instance.nextScene = "menu_stiralka";
                Application.LoadLevel("RateMeScene");
            }
            else
            {
                ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
                ManagerGoogle.Instance.ShowFullscreenBanner();
                Application.LoadLevel("menu_stiralka");
            }
		}
        InputManager.Instance.Process();
        Process();
	}

	// После окончания стирки мы отключаем режим стирания, показываем картинку, пускаем партикл и кнопку для перехода на следующий уровень  
	private void Animating()
	{
		animating = true;
        mv_button.gameObject.SetActive(true);
        Vector3 scale = mv_button.transform.localScale;
        mv_button.transform.localScale = Vector3.zero;
        // The button grows from zero to its original scale, then gets a short punch.
        mv_button.transform.DOScale(scale, 0.5f).OnComplete(()=>
        {           
            mv_button.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 10, 1);
        });

        SoundController.Instance.f_PlaySound(new int[] { 33 }, false);
        Instantiate(prefabEfectsFinish, prefabEfectsFinish.transform.position, Quaternion.identity);
        
        b_end = true;
        finish = true;
        // Zero duration with a four-second delay snaps process to the local origin four seconds
        // after the finish.
        process.transform.DOLocalMove(new Vector2(0, 0), 0f).SetDelay(4).SetEase(Ease.OutSine);
	}

	// Вызывается кнопкой "Продолжить". Загружает следующую сцену
	public void NextLevel()
	{
		// Acts only after a finish and wraps past the open count. With CleaningLevelsOpen 3, level
		// 3 becomes 4, which is greater than 3, so it resets to 0.
		if (finish)
		{
			level++;
            if (level > PlayerPrefs.GetInt("CleaningLevelsOpen"))
            
                level = 0;

			Init();
		}
	}

	// Обработка процесса стирки
	public override void Process()
	{
		if (Input.GetMouseButtonDown(0))
		{
            // The press time and position seed the movement check below. The scratch sound loop
            // starts only while the level isn't finished.
            time = Time.time;
            first_pos = Input.mousePosition;
            if (b_end == false)
            StartCoroutine(f_Scratch());

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit, 500))
                return;
            if (hit.collider.tag == "exit")
            {
               hit.collider.gameObject.GetComponent<AudioSource>().Play();
                if (RateMePlugin.RateMeModule.Instance.ShowDialogue())
                {
                    RateMePlugin.RateMeModule.Instance.nextScene = "menu_stiralka";
                    Application.LoadLevel("RateMeScene");
                }
                else
                {
                    ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
                    ManagerGoogle.Instance.ShowFullscreenBanner();
                    Application.LoadLevel("menu_stiralka");
                }
            }
            if (hit.collider.tag == "next")
            {
                mv_button.gameObject.SetActive(false);
            ManagerGoogle.Instance.ShowFullscreenBanner();
                // Moves to the next gallery item if it exists and is unlocked, otherwise wraps to
                // the first. For example, id 4 with item 5 locked loads item 0.
                if (C_ChoiseImageClear.id_level + 1 < ml_prefabs_image.Count && ml_prefabs_image[C_ChoiseImageClear.id_level + 1].gameObject.GetComponent<GaleryItem>().canOpen)
                {
                    print(1);
                    C_ChoiseImageClear.id_level++;
                    StartCoroutine(c_Rotate("stiralka"));
                }
                else
                {
                    print(2);
                    C_ChoiseImageClear.id_level = 0;
                   StartCoroutine(c_Rotate("stiralka"));
                }
                hit.collider.gameObject.GetComponent<AudioSource>().Play();
                
            }
            if (hit.collider.gameObject.tag == "animeb")
            {
                mv_audio.clip = ml_audioClips[0];
                mv_audio.Play();
                // Moves the shared particle parent to the tapped object and restarts each child
                // system there before destroying the object.
                for (int i = 0; i < ml_Particle1.transform.childCount; i++)
                {
                    ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
                    ml_Particle1.transform.position = hit.collider.gameObject.transform.position;
                    ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Play();
                }
                Destroy(hit.collider.gameObject);
            }
		}

        if (Input.GetMouseButton(0))
		{
            if (b_end == false)
                if (Time.time - time > 0.2f)
                {
                    CheckPos(first_pos, Input.mousePosition, 0.5f);
                    time = Time.time;
                    first_pos = Input.mousePosition;
                }
        }

        if(Input.GetMouseButtonUp(0))
        {
            // Releasing stops every coroutine on this object, which silences the scratch loop.
            StopAllCoroutines();
        }

		// The animating flag makes Animating run only once per level.
		if (MaskCamera.Instance.IsImageShown && !animating)
		{
			Animating();
		}

      // After the finish the mask is no longer processed, so further strokes cut no holes.
      if(b_end == false)
      {
	    MaskCamera.Instance.Process();
        print(b_end);
      }
	}

    /// <summary>
    /// Plays each scratch clip in order, waiting for its length. It then restarts itself, so it
    /// loops until stopped or the level ends.
    /// </summary>
    IEnumerator f_Scratch()
    {
        for (int i = 0; i < ml_scratch.Count; i++)
        {
            mv_audio.clip = ml_scratch[i];
            mv_audio.Play();
            yield return new WaitForSeconds(mv_audio.clip.length);
        }

        if(b_end == false)
        StartCoroutine(f_Scratch());
    }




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

    public GameObject image;
    public GameObject clock;
    /// <summary>
    /// A pause shorter than delta stops the sound and records that it stopped. The next real
    /// movement restarts one loop. b_continue keeps a second loop from starting while one is
    /// already running. For example, 0.3 pixels stops it, and a later 20 pixels restarts it.
    /// </summary>
    void CheckPos(Vector3 lastpos, Vector3 newpos, float delta)
    {
       
        if (Vector3.Distance(lastpos, newpos) < delta)
        {
            StopAllCoroutines();
            b_continue = false;
        }
        else
            if (b_continue == false)
            {
                StartCoroutine(f_Scratch());
                b_continue = true;
            }
    }
    public GameObject mv_button;
}
