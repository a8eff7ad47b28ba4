/*
 * Runs a matching-pairs card game. Awake loads the card sprites, hooks up the rate dialogue and
 * banners, and calls Init. Init deals a shuffled grid sized by the current level's PepaElements
 * entry. CreateArraySprite picks half as many distinct sprites as there are cells and puts each
 * into two random cells, tagging both with the same Indecator. CreateCarte spawns the cards, turns
 * them, turns them back after a delay and then sets start. CheckCarte compares the two cards
 * marked Active: it destroys a matching pair or turns a mismatched pair back, and once every pair
 * is gone it advances level and calls Init again.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using RateMePlugin;

public class Carte : BaseController {
    public static Carte Instance;
	public List<Sprite> arraySpriteCarte = new List<Sprite>();
	public GameObject prefabCarte;
	public GameObject objectsPoints;
	public GameObject efectsFinish;
	public GameObject carte;
	private int countActiveCard;
	public GameObject process;
	private int setActiveIndecator;
	private int setActiveNumber;
	private bool activeNextProcess;
	public GameObject efect1;
	public GameObject anime1;
	private GameObject[] arrayCartes;
	private GameObject[] bullEfects;
	private Sprite[] arraySpriteToGame;
	private Sprite[] tempArraySpriteToGame;
	private int[] tempArrayIndecator;
	private int countDestroyCard;
    public int level = 3;
    public PepaElements[] arrayPepaElementsLevel;
    public Vector3[] arrayScale;
    public GameObject ml_Particle1;
    private bool start = false;
    public AudioSource mv_audio;
    public GameObject mv_fon_melody;
    public List<AudioClip> ml_audioClips = new List<AudioClip>();

    void Awake()
    {
        // The handler is static, so removing it first keeps a reloaded scene from subscribing it
        // twice.
        RateMeModule.OnDialogueShown -= f_DeInteractible;
        RateMeModule.OnDialogueShown += f_DeInteractible;

        ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Bottom_Centered);
        GoogleAnalytics.Instance.LogScreen("paru");
        // Random.Range with int bounds excludes the upper bound, so one of the first four
        // AudioSources on the melody object plays.
        mv_fon_melody.GetComponents<AudioSource>()[UnityEngine.Random.Range(0, 4)].Play();
        // Fills arraySpriteCarte before Init runs, because Init draws the deck from this list.
        CK_LoadData.f_LoadData<Sprite>(arraySpriteCarte, "Paru/Cards");
        InputManager.Instance.Init();
        Init();
        Instance = this;
        // A part count stored by f_SetLoadParams before this scene loaded is applied here.
        if (load)
        {
            f_Load();
        }
    }

    /// <summary>
    /// Shows the small banner only when the dialogue event reports false.
    /// </summary>
    static void f_DeInteractible(bool enab)
    {
        if (!enab)
        {
            ManagerGoogle.Instance.ShowSmallBanner();
        }
    }

    public bool ActiveNextProcess
    {
        get { return activeNextProcess; }
        set { activeNextProcess = value; }
    }
    /// <summary>
    /// True once the preview of a freshly dealt board has finished; Init sets it back to false.
    /// </summary>
    public bool Start
    {
        get { return start; }
        set { start = value; }
    }
    /// <summary>
    /// ButtonController.PlayCarteButton sets this to 0 before loading the pairs scene when an
    /// instance already exists.
    /// </summary>
    public int Level
    {
        get { return level; }
        set { level = value; }
    }

    public static int maxOpenLevels = 6;
	void Update () 
	{
	    // Escape leaves the game. It goes through the rate scene when the rate module asks to show
	    // its dialogue; otherwise it requests banners and loads the main menu.
	    if(Input.GetKey(KeyCode.Escape))
        {   
            if (RateMeModule.Instance.ShowDialogue(true, false))
            {
                RateMeModule.Instance.nextScene = "mainmenu";
                Application.LoadLevel("RateMeScene");
            }
            else
            {
                ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
                ManagerGoogle.Instance.ShowFullscreenBanner();
                Application.LoadLevel("mainmenu");
            }
        }
        InputManager.Instance.Process();
        if (Input.GetMouseButtonDown(0))
        {
            Ray r = Camera.main.ScreenPointToRay (Input.mousePosition);  
            RaycastHit hit;
            // Uses 3D physics with a 500-unit range, so only objects with 3D colliders and one of
            // the tags below react to a tap.
            if (Physics.Raycast(r, out hit,500))  
            {
                if (hit.collider.gameObject.tag == "anime")
                {
                    hit.collider.gameObject.GetComponent<AudioSource>().Play();
                    GameObject efect = Instantiate(anime1, hit.collider.gameObject.transform.position, Quaternion.identity) as GameObject;
                }
                // Moves the shared particle group to the tapped object, restarts each child
                // system, plays clip 4 and destroys the object, so each such object reacts once.
                if (hit.collider.gameObject.tag == "animeb")
                {
                    mv_audio.clip = ml_audioClips[4];
                    mv_audio.Play();
                    for (int i = 0; i < ml_Particle1.transform.childCount; i++)
                    {
                        ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
                        ml_Particle1.transform.position = hit.collider.gameObject.transform.position;
                        ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Play();
                        print("azaza");
                    }
                    Destroy(hit.collider.gameObject);
                }
                // Takes the same exit path as Escape, after playing the tapped object's own sound.
                if (hit.collider.tag == "exit")
                {
                    hit.collider.gameObject.GetComponent<AudioSource>().Play();
                    if (RateMeModule.Instance.ShowDialogue(true, false))
                    {
                        RateMeModule.Instance.nextScene = "mainmenu";
                        Application.LoadLevel("RateMeScene");
                    }
                    else
                    {
                        ManagerGoogle.Instance.LoadBannerAd(AdmobAd.BannerAdType.Universal_Banner_320x50, AdmobAd.AdLayout.Bottom_Centered);
                        ManagerGoogle.Instance.ShowFullscreenBanner();
                        Application.LoadLevel("mainmenu");
                    }
                }  
            }
            
        }
	}
    private static int partForLoad;
    private static bool load;
    /// <summary>
    /// Records a number of levels to unlock; f_Load adds it during the next Carte Awake.
    /// </summary>
    public static void f_SetLoadParams(int b)
    {
        partForLoad = b;
        load = true;
    }
    /// <summary>
    /// PlayerPrefs.GetInt gives 0 for a missing key. With nothing saved and partForLoad 3 the
    /// stored count becomes 3; with 2 saved it becomes 5. Clearing load makes the addition happen
    /// once per call to f_SetLoadParams.
    /// </summary>
    public void f_Load()
    {
        PlayerPrefs.SetInt("CarteLevelsOpen", PlayerPrefs.GetInt("CarteLevelsOpen") + partForLoad);
        load = false;
    }
	private void CreateCarte()
	{
		// The card index is i * countCarteV + j. On a board 4 columns wide and 3 rows high, the
		// card at column 2, row 1 is index 7 and sits 2.4 right of and 1.1 above Pos. Number keeps
		// that index so CheckCarte can reach the card in arrayCartes.
		int count = 0;
        for (int i = 0; i < arrayPepaElementsLevel[level].countCarteH; i++)
        {
            for (int j = 0; j < arrayPepaElementsLevel[level].countCarteV; j++)
            {
                arrayCartes[count] = Instantiate(prefabCarte, new Vector3(arrayPepaElementsLevel[level].Pos.x + i * 1.2f, arrayPepaElementsLevel[level].Pos.y + j * 1.1f, -2), Quaternion.identity) as GameObject;
                arrayCartes[count].GetComponent<CarteElement>().Image = arraySpriteToGame[count];
                arrayCartes[count].GetComponent<CarteElement>().Indecator = tempArrayIndecator[count];
                arrayCartes[count].GetComponent<CarteElement>().Number = count;

                arrayCartes[count].transform.parent = objectsPoints.transform;
                // Each card turns to 180 degrees on Y as it is dealt; the callback below turns it
                // back to 0.
                arrayCartes[count].transform.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetEase(Ease.InOutCubic);
                count++;
            }
        }
        carte.transform.localScale = arrayScale[level];
        int k = 0;
        mv_audio.clip = ml_audioClips[0];
        mv_audio.Play();
        // The move of process is used for its 2 s delay and its OnComplete callback. The callback
        // turns the cards back, then sets start after a further 0.5 s delay and 0.1 s move.
        process.transform.DOLocalMove(new Vector2(0, 0), 0f, false).SetDelay(2.0f).SetEase(Ease.OutCirc).OnComplete(() =>
        {
            while (k < arrayCartes.Length)
            {
                // Stops at the first empty or destroyed slot.
                if (arrayCartes[k])
                {
                    arrayCartes[k].transform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic);
                    k++;
                }
                else
                {
                    break;
                }
                
            }
            process.transform.DOLocalMove(new Vector2(0, 0), 0.1f, false).SetDelay(0.5f).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                start = true;
            });
        });
    } 
    /// <summary>
    /// Compares by reference; empty slots never equal a real sprite, which lets CreateArraySprite
    /// test a partly filled array.
    /// </summary>
    public bool CheckElementOfArray(Sprite[] array, Sprite element)
    {
        for(int i = 0; i < array.Length; i++)
        {
            if(array[i] == element)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Example with 4 cells: two distinct sprites A and B are drawn, and index 0 of
    /// arraySpriteCarte is never chosen. Each of the two passes then drops A into an empty random
    /// slot with Indecator 0 and B into one with Indecator 1, so every pair id ends up in exactly
    /// two slots.
    /// </summary>
    private void CreateArraySprite()
    {
        Sprite randomSprite;
        int randomNumber;
        int count = 0;

        // Needs at least half the cell count of distinct sprites after index 0; with fewer sprites
        // this loop cannot end.
        while (count < (arrayPepaElementsLevel[level].countCarteH * arrayPepaElementsLevel[level].countCarteV) * 0.5f)
        {
            randomSprite = arraySpriteCarte[UnityEngine.Random.Range(1, arraySpriteCarte.Count)];
            if (!CheckElementOfArray(tempArraySpriteToGame, randomSprite))
            {
                tempArraySpriteToGame[count] = randomSprite;
                count++;
            }
        }
        count = 0;
        while (count < tempArraySpriteToGame.Length)
        {
            // Retries random slots until it finds an empty one; the fresh arrays that Init
            // allocates make every slot start empty.
            randomNumber = UnityEngine.Random.Range(0, arraySpriteToGame.Length);
            if (arraySpriteToGame[randomNumber] == null)
            {
                arraySpriteToGame[randomNumber] = tempArraySpriteToGame[count];
                tempArrayIndecator[randomNumber] = count;
                count++;
            }
        }
        count = 0;
        while (count < tempArraySpriteToGame.Length)
        {
            randomNumber = UnityEngine.Random.Range(0, arraySpriteToGame.Length);
            if (arraySpriteToGame[randomNumber] == null)
            {
                arraySpriteToGame[randomNumber] = tempArraySpriteToGame[count];
                tempArrayIndecator[randomNumber] = count;
                count++;
            }
        }
    }

	/// <summary>
	/// Collects the cards whose Active flag is set and resolves them only when exactly two are
	/// found. activeNextProcess stays true until that outcome has finished.
	/// </summary>
	public void CheckCarte(int indecator,int number)
	{
		mv_audio.clip = ml_audioClips[1];
		mv_audio.Play();
		GameObject[] element = new GameObject[2];
		int count = 0;
		for(int i = 0; i < arrayCartes.Length; i++)
		{
			if(arrayCartes[i] && arrayCartes[i].GetComponent<CarteElement>().Active)
			{
				element[count] = arrayCartes[i];
				count++;
			}
		}
		if(count == 2)
		{
			activeNextProcess = true;
			// Equal Indecator values mean both cards were dealt from the same sprite.
			if(element[0].GetComponent<CarteElement>().Indecator == element[1].GetComponent<CarteElement>().Indecator)
			{
                SoundController.Instance.f_PlaySoundAtRange(36, 42);
                bullEfects = new GameObject[2];
				
                // After 0.2 s both cards are destroyed through their Number indices and the
                // counters reset.
                process.transform.DOLocalMove(new Vector2(0, 0), 0.2f, false).SetEase(Ease.OutCirc).OnComplete(() =>
                {
                	GameObject efect = Instantiate(anime1, anime1.transform.position, Quaternion.identity) as GameObject;
                    mv_audio.clip = ml_audioClips[2];
                    mv_audio.Play();
                	Destroy(arrayCartes[element[0].GetComponent<CarteElement>().Number]);
                	Destroy(arrayCartes[element[1].GetComponent<CarteElement>().Number]);
                	process.transform.DOScale(new Vector2(0, 0), 0.1f).SetDelay(1.0f).SetEase(Ease.OutCirc).OnComplete(() =>
                    {
                        Destroy(bullEfects[0]);
                        Destroy(bullEfects[1]);
                    });
                	count = 0;
                	activeNextProcess = false;
                	countActiveCard = 0;
                    countDestroyCard++;
                    // A board of N cards holds N/2 pairs, so on a 3 by 4 board the 6th matched
                    // pair triggers the finish.
                    if (countDestroyCard >= (arrayPepaElementsLevel[level].countCarteH * arrayPepaElementsLevel[level].countCarteV) * 0.5f)
                    {
                        GameObject efect1 = Instantiate(efectsFinish, efectsFinish.transform.position, Quaternion.identity) as GameObject;
                        mv_audio.clip = ml_audioClips[2];
                        mv_audio.Play();
                        carte.transform.localScale = Vector3.one;
                        // The level wraps to 0 once it passes the stored CarteLevelsOpen value:
                        // with 2 saved, level 2 becomes 3 and then 0. Because level indexes
                        // arrayPepaElementsLevel and arrayScale, both need an entry for each level
                        // that can be reached.
                        level++;
                        if (level > PlayerPrefs.GetInt("CarteLevelsOpen"))
                        {
                            level = 0;
                        }
                        // After 4 s Init deals the next board from the new level.
                        process.transform.DOLocalMove(new Vector2(0, 0), 4f, false).SetEase(Ease.OutCirc).OnComplete(() =>
                        {
                            Init();
                        });
                    }
                });
				
			}
			else
			{
                SoundController.Instance.f_PlaySound(new int[] { 43 },false,0);
				mv_audio.clip = ml_audioClips[3];
				mv_audio.Play();
				// After 0.1 s both cards turn back to 0 over 0.4 s. Active and Radio are cleared,
				// and the counters reset, only when the second turn ends.
				process.transform.DOLocalMove(new Vector2(0, 0),0.1f, false).SetEase(Ease.OutCirc).OnComplete(() =>
					{
					arrayCartes[element[0].GetComponent<CarteElement>().Number].transform.DOLocalRotate(new Vector3(0, 0, 0), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic);
					arrayCartes[element[1].GetComponent<CarteElement>().Number].transform.DOLocalRotate(new Vector3(0, 0, 0), 0.4f, RotateMode.FastBeyond360).SetEase(Ease.InOutCubic).OnComplete(()=>
						{
						element[0].GetComponent<CarteElement>().Active = false;
						element[1].GetComponent<CarteElement>().Active = false;
						element[0].GetComponent<CarteElement>().Radio = false;
						element[1].GetComponent<CarteElement>().Radio = false;
						activeNextProcess = false;
                        countActiveCard = 0;
						count = 0;
						});
					});	
			}
		}
	}
	/// <summary>
	/// Counts calls since the last reset. The 1st and 2nd calls return true and the 3rd returns
	/// false. The 4th returns false and sets the count back to 0, so the 5th returns true again.
	/// CheckCarte also resets the count after each resolved pair.
	/// </summary>
	public bool CountActiveCard()
	{
		countActiveCard++;
		if(countActiveCard > 2)
		{
			if(countActiveCard > 3) countActiveCard = 0;
			return false;
		}
		else
		{
			return true;
		}
	}
    /// <summary>
    /// Resets progress and sizes the arrays from the current level: N = countCarteH * countCarteV
    /// cells and floor(N/2) distinct sprites. The shuffle must run before CreateCarte, which reads
    /// the shuffled arrays.
    /// </summary>
    public override void Init()
    {
		start = false;
		countActiveCard = 0;
		activeNextProcess = false;
		setActiveIndecator = -1;
		countDestroyCard = 0;
		setActiveNumber = -1;

        arrayCartes = new GameObject[arrayPepaElementsLevel[level].countCarteH * arrayPepaElementsLevel[level].countCarteV];
        arraySpriteToGame = new Sprite[arrayPepaElementsLevel[level].countCarteH * arrayPepaElementsLevel[level].countCarteV];
        tempArraySpriteToGame = new Sprite[Mathf.FloorToInt(arrayPepaElementsLevel[level].countCarteH * arrayPepaElementsLevel[level].countCarteV * 0.5f)];
        tempArrayIndecator = new int[arrayPepaElementsLevel[level].countCarteH * arrayPepaElementsLevel[level].countCarteV];
        CreateArraySprite();
        CreateCarte();
	}
    /// <summary>
    /// Destroys the spawned cards and drops the per-board arrays; Init has to run again before
    /// CreateCarte or CheckCarte can use them.
    /// </summary>
    public override void Release()
    {
        for (int i = 0; i < arrayCartes.Length; i++)
        {
            Destroy(arrayCartes[i]);
        }
        for (int i = 0; i < tempArrayIndecator.Length; i++)
        {
            tempArrayIndecator[i] = 0;
        }
        arrayCartes = null;
        tempArrayIndecator = null;
    }
    public override void Process()
    {

    }
    /// <summary>
    /// One board layout per level: columns, rows and the world position of the first card.
    /// </summary>
    [System.Serializable]
    public struct PepaElements
    {
        public int countCarteH;
        public int countCarteV;
        public Vector2 Pos;
    }
}
