/*
 * Runs a hexagon rotation puzzle: each tile of a picture starts turned by a random multiple of 60
 * degrees, and the player turns tiles until every one sits at zero. Start plays music and unlocks
 * gallery entries, then ScenInit builds the board, with f_InitPart creating the tiles and
 * f_GoOnPlace laying them out in alternating rows. Each frame f_Click handles menu buttons, tile
 * presses and an idle hint. After every turn WinRotate waits for the tile to stop and checks the
 * board. The static tile array is cleared in OnDestroy, while the static level index carries over
 * to the next load.
 */
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using Assets.scripts.MainMenu.Map;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.HexCombined
{
    class HexCombinedController : MonoBehaviour, IInit
    {
        public List<AudioClip> ml_AudioClips = new List<AudioClip>();
        public GameObject prefabEfectsFinish2;
        private GameObject obEfects2;
        public Sprite Sprite3D;
        public List<GameObject> ml_prefabs_image= new List<GameObject>();
        private int count;
        /// <summary>
        /// Tile renderers in creation order, which is also layout order. The array is static, so
        /// OnDestroy nulls it, and f_Click checks for null before touching it.
        /// </summary>
        private static SpriteRenderer[] a_sr;
        private Sprite[] ma_sprites;
        private Ray m_ray;
        private RaycastHit m_RaycastHit;
        private C_PuzzleElement m_image;
        /// <summary>
        /// Number of tiles in the longer rows. ScenInit sets it from the tile count, and a count
        /// missing from its switch leaves this default of 8.
        /// </summary>
        private int countInLiane = 8;
        public GameObject PhotoButton;
        private GameObject _father;
        public GameObject ml_Particle1;
        public GameObject mv_fon_melody;
        public GameObject mv_button;
        public AudioSource mv_audio;
        /// <summary>
        /// Hint timer: time marks when the idle wait began, and effect allows a hint only while
        /// true. A mouse press clears effect and a release restarts the wait.
        /// </summary>
        float time;
        bool effect;
        /// <summary>
        /// Index into ml_prefabs_image of the level being played. It is static, so the Next
        /// button's choice survives the scene load that button starts.
        /// </summary>
        public static int mv_current_level = 0;
        /// <summary>
        /// Set once the board is won. It blocks a second win and the hint until Next is pressed.
        /// </summary>
        bool end = false;
        Vector3 _startButtonPos;
        float delta = 3;
        private Vector3 _firstElement;

        void Start()
        {
            SoundController.Instance.f_PlaySound(new int[] { 22, 23, 24, 25 }, false);
            SoundController.Instance.f_PlaySound(new int[] { 22, 23, 24, 25 }, true, 10);
            // Marks the first PuzzleLevelsOpen gallery entries as openable, which the Next button
            // checks before advancing.
            for (int i = 0; i < PlayerPrefs.GetInt("PuzzleLevelsOpen"); i++)
            {
                ml_prefabs_image[i].gameObject.GetComponent<GaleryItem>().canOpen = true;
            }
            mv_button.gameObject.SetActive(false);

            ManagerGoogle.Instance.RepositionBanner(AdmobAd.AdLayout.Bottom_Centered);

            GoogleAnalytics.Instance.LogScreen("puzzle_hex");

            // Random.Range(0, 4) over ints returns 0 to 3, so one of the first four AudioSources
            // on the melody object plays.
            mv_fon_melody.GetComponents<AudioSource>()[UnityEngine.Random.Range(0, 4)].Play();
            time = Time.time;
            effect = true;
            // With a user photo selected the board is not built here, so a_sr stays null and the
            // hint check in f_Click skips.
            if(SelectPhoto.IsPhoto)
                return;
            ScenInit();
        }

        public void ScenInit()
        {
            _father = new GameObject();
            var texture2D = SelectPhoto.UsingImage;
            _father.AddComponent<SpriteRenderer>().sprite = Sprite.Create(
                texture2D,
                new Rect(0.0f, 0.0f, texture2D.width, texture2D.height),
                new Vector2(0.5f, 0.5f));


            // Sprite.Create defaults to 100 pixels per unit, so this scale makes a texture of any
            // size 12.8 by 7.2 world units; a 640-wide texture gets an x scale of 2.
            _father.transform.localScale = new Vector3(_father.transform.localScale.x * 1280 / texture2D.width, _father.transform.localScale.y * 720 / texture2D.height, 1f);
            print("WH = " + texture2D.width + "   " + texture2D.height);
        
            ma_sprites = Resources.LoadAll<Sprite>(string.Format("Stiralka/{0}Hex",SelectPhoto.Path2));
            print(string.Format("Stiralka/{0}Hex", SelectPhoto.Path2));
            // Maps the tile count to the length of the longer rows. Rows alternate n and n-1
            // tiles, so 7 = 4+3, 9 = 5+4, 17 = 6+5+6, 26 = 7+6+7+6 and 30 = 8+7+8+7, while 3 forms
            // one row.
            switch (ma_sprites.Length)
            {
                case 3:
                    countInLiane = 3;
                    break;
                case 7:
                    countInLiane = 4;
                    break;
                case 9:
                    countInLiane = 5;
                    break;
                case 17:
                    countInLiane = 6;
                    break;
                case 30:
                    countInLiane = 8;
                    break;
                case 26:
                    countInLiane = 7;
                    break;
            }
            count = ma_sprites.Length;
            a_sr = new SpriteRenderer[count];

            // Takes the full picture from 0 to -5 so it draws behind the tiles at -2 and their
            // overlays at 4.
            _father.GetComponent<SpriteRenderer>().sortingOrder -= 5;
            // f_InitPart fills a_sr, which f_GoOnPlace reads, so the two must run in this order.
            f_InitPart();
            f_GoOnPlace();
            new PhotoToScreen(_father.GetComponent<SpriteRenderer>());
        }

        void f_InitPart()
        {
            for (int i = 0; i < count; i++)
            {
                var gameObject = new GameObject();
                gameObject.transform.SetParent(_father.transform);
                var hexPart = gameObject.AddComponent<C_PuzzleElement>();
                hexPart.IsBox = false;
                hexPart.deg = 60;
                gameObject.name = "part" + i;
                // This tag is what f_Click's raycast accepts as a tile.
                gameObject.tag = "Image_Puzzle";

                var collider = gameObject.AddComponent<SphereCollider>();

                a_sr[i] = gameObject.AddComponent<SpriteRenderer>();
                a_sr[i].sprite = ma_sprites[i];
                a_sr[i].sortingOrder = -2;
                // The radius is half the tile's width, the same r that f_GoOnPlace uses as half
                // the column step.
                collider.radius = a_sr[i].sprite.bounds.size.x / 2;

                var _3d = new GameObject("3D");
                var sr3d = _3d.AddComponent<SpriteRenderer>();
                sr3d.sprite = Sprite3D;

                // Scales the overlay by tile width over overlay width so it matches each tile. Its
                // order of 4 puts it above the tile at -2.
                var tempK3d = ma_sprites[i].bounds.size.x / sr3d.bounds.size.x;
                _3d.transform.localScale = new Vector3(_3d.transform.localScale.x * tempK3d, _3d.transform.localScale.y * tempK3d, _3d.transform.localScale.z * tempK3d);
                _3d.transform.SetParent(gameObject.transform);
                sr3d.sortingOrder = 4;
            }
        }

        void f_GoOnPlace()
        {
            // r is half a tile's width, h = 2r/√3 and d = 2h is the hexagon's height across
            // corners. For example, r 0.5 gives d ≈ 1.155.
            float r = a_sr[0].sprite.bounds.size.x / 2;
            float h = r * 2 / Mathf.Sqrt(3);
            float a = 2 * h;
            float d = a;
            var width = a_sr[0].sprite.bounds.size.x; 
            var height = d;
            print(width + " " + height);
            print(a_sr[0].sprite.bounds.size.x);
            // Centres the longer row on x 0: with 8 tiles of width 1, the first centre is at -3.5.
            var _width2 = countInLiane * a_sr[0].sprite.bounds.size.x /2 - a_sr[0].sprite.bounds.size.x / 2;
            // Integer division of the tile count by the row length, times three-eighths of the
            // sprite height, lifts the top row. With 30 tiles and 8 per row the lift is 3 × 0.375
            // heights.
            var _height2 = a_sr.Length  / countInLiane   * (float)(a_sr[0].sprite.bounds.size.y * 0.75 /2 );
            Vector3 v3 = new Vector3(-_width2, _height2);
            int j = -1;
            int k = -1;
            // Rows alternate long and short. Odd rows hold one tile fewer and shift right by r, so
            // they sit between the tiles above, and each row steps down 0.75 × d. The loop stops
            // after the row that places the last tile, so it relies on the count filling whole
            // rows, which the switch in ScenInit arranges.
            do
            {
                int countInLiane;
                float delta = 0;

                k++;
                if (k % 2 == 0)
                {
                    countInLiane = this.countInLiane;
                }
                else
                {
                    countInLiane = this.countInLiane - 1;
                    delta = r;
                }
                for (int i = 0; i < countInLiane; i++)
                {
                    j++;
                    if (this.countInLiane != 3)
                    {
                        a_sr[j].transform.position = new Vector3(i * width + delta + v3.x, -k * (0.75f * height) + v3.y);
                    }
                    else
                    {
                        // With three tiles, the tiles form a single row on y 0.
                        a_sr[j].transform.position = new Vector3(i * width + delta + v3.x, 0);
                    }
                    // Picks a random multiple of 60 from 0 to 300; a 0 leaves that tile already
                    // solved.
                    a_sr[j].transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 6) * 60);
                 }

            } while (a_sr[j] != a_sr[a_sr.Length - 1]);
        }

        void Update()
        {
            f_Click();
        }
        /// <summary>
        /// Each frame this handles the hint timer, Escape and button presses, then picks a tile on
        /// mouse press and turns it on release.
        /// </summary>
        void f_Click()
        {
            if (Input.GetMouseButtonUp(0))
            {
                time = Time.time;
                effect = true;
            }
            // After delta (3 s) without a mouse release, one unsolved tile, if the board is built
            // and has one, is punched in scale as a hint; the timer then restarts.
            if (Time.time > time + delta && effect && !end && a_sr != null && Array.Exists(a_sr, t => t.gameObject.transform.eulerAngles.z >= 0.1f))
            {
                effect = false;
                var rand = UnityEngine.Random.Range(0, a_sr.Length);
                // Keeps drawing until it finds an unsolved tile, which the condition above ensures.
                while (a_sr[rand].gameObject.transform.eulerAngles.z < 0.1f)
                {
                    rand = UnityEngine.Random.Range(0, a_sr.Length);
                }
                print(a_sr[rand].gameObject.transform.localScale.x);
                a_sr[rand].transform.DOPunchScale(new Vector3(a_sr[rand].gameObject.transform.localScale.x, a_sr[rand].gameObject.transform.localScale.y, a_sr[rand].gameObject.transform.localScale.z) / 3, 1, 1);

                time = Time.time;
                effect = true;
            }
            if (Input.GetKey(KeyCode.Escape))
            {
                ManagerGoogle.Instance.ShowFullscreenBanner();
                Application.LoadLevel("ChoiseMenu");
            }
            if (Input.GetMouseButtonDown(0))
            {
                // A press stops hints until the release restarts the wait.
                effect = false;
                var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 500))
                {
                    if (hit.collider.gameObject.tag == "exit")
                    {
                        ManagerGoogle.Instance.ShowFullscreenBanner();
                        hit.collider.gameObject.GetComponent<AudioSource>().Play();
                        Application.LoadLevel("ChoiseMenu");
                    }
                    // Next advances to the following gallery entry only if that entry exists and
                    // is openable; otherwise it wraps to entry 0. Either way a Level is built from
                    // that entry and its c_Rotate1 coroutine starts with this scene's name.
                    if (hit.collider.gameObject.tag == "next")
                    {
                        end = false;
                        mv_button.gameObject.SetActive(false);
                        hit.collider.gameObject.GetComponent<AudioSource>().Play();
                        if (mv_current_level + 1 < ml_prefabs_image.Count && ml_prefabs_image[mv_current_level + 1].gameObject.GetComponent<GaleryItem>().canOpen)
                        {
                            mv_current_level += 1;
                            var Lev = new Level( 0, 0,
                                "hexed",
                                ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().Path,
                                ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().Path2,
                                new Vector2(ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().m, ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().n));
                            StartCoroutine(Lev.c_Rotate1("HexCombined"));
                        }
                        else
                        {
                            mv_current_level = 0;
                            var Lev = new Level(0, 0,
                                "hexed",
                                ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().Path,
                                ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().Path2,
                                new Vector2(ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().m, ml_prefabs_image[mv_current_level].gameObject.GetComponent<GaleryItem>().n));
                            StartCoroutine(Lev.c_Rotate1("HexCombined"));
                        }
                    }
                    if (hit.collider.gameObject.tag == "animeb")
                    {
                        // Random.Range(2, 5) over ints picks clip 2, 3 or 4.
                        mv_audio.clip = ml_AudioClips[UnityEngine.Random.Range(2, 5)];
                        mv_audio.Play();
                        // Each child particle system is stopped and the whole group is moved to
                        // the hit object before that child restarts. The hit object is then
                        // destroyed.
                        for (int i = 0; i < ml_Particle1.transform.GetChildCount(); i++)
                        {
                            ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Stop();
                            ml_Particle1.transform.position = hit.collider.gameObject.transform.position;
                            ml_Particle1.transform.GetChild(i).GetComponent<ParticleSystem>().Play();
                            print("azaza");
                        }
                        Destroy(hit.collider.gameObject);
                    }
                }
                // A second raycast looks for tiles; tiles marked IsBlock cannot be picked.
                if (!Physics.Raycast(ray, out hit, 500)) return;
                if (!hit.collider.CompareTag("Image_Puzzle")) return;
                if (hit.collider.GetComponent<C_PuzzleElement>().IsBlock) return;


                m_image = hit.collider.GetComponent<C_PuzzleElement>();

                _startButtonPos = Input.mousePosition;
            }

            if (Input.GetMouseButtonUp(0) && m_image != null)
            {
                var cur = Input.mousePosition;
                // A press-to-release travel of over 100 pixels passes true to Rotate, and a
                // shorter one passes false. In both cases WinRotate checks the board after the
                // turn.
                if (Vector3.Distance(_startButtonPos, cur) > 100)
                {
                    m_image.Rotate(m_image.gameObject.transform.position, true);
                    StartCoroutine(WinRotate(m_image));
                    m_image = null;
                }
                else
                {
                    m_image.Rotate(m_image.gameObject.transform.position, false);
                    StartCoroutine(WinRotate(m_image));
                    m_image = null;
                }
            }
        }
        IEnumerator WinRotate(C_PuzzleElement image)
        {
            // Plays the turn sound, then waits each frame while the tile's rotate flag is set, so
            // the check sees the final angle.
            mv_audio.clip = ml_AudioClips[0];
            mv_audio.Play();
            while (image.rotate)
                yield return null;
            var elementOnRightPlace = 0;
            for (int i = 0; i < a_sr.Length; i++)
            {
                // eulerAngles.z lies in 0 to 360, so only angles below 0.1 count as placed.
                if (Mathf.Abs(a_sr[i].gameObject.transform.eulerAngles.z) < 0.1f)
                    elementOnRightPlace++;
            }
            // A board already won is not won again.
            if (elementOnRightPlace != ma_sprites.Length || end)
                yield break;
            //WIN

            SoundController.Instance.f_PlaySoundAtRange(36, 42);
            // Increments a stored counter keyed by LevelBlockName.
            var k = PlayerPrefs.GetInt(SelectPhoto.LevelBlockName);
            k += 1;
            PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, k);
            obEfects2 = Instantiate(prefabEfectsFinish2, new Vector3(prefabEfectsFinish2.transform.localPosition.x, -6.5f, -7), Quaternion.identity) as GameObject;
            mv_audio.clip = ml_AudioClips[1];
            mv_audio.Play();
            mv_button.gameObject.SetActive(true);
            // The button grows from zero to its saved scale over 0.5 s, then gets a small punch.
            var sc = mv_button.transform.localScale;
            mv_button.transform.localScale = Vector3.zero;
            mv_button.transform.DOScale(sc, 0.5f).OnComplete(() =>
            {
                mv_button.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 10, 1);
            });

            end = true;
        }

        /// <summary>
        /// Ends at once without moving anything.
        /// </summary>
        public IEnumerator ButtonToPos()
        {
            yield break;
        }

        /// <summary>
        /// Clears the static selection state and tiles so the next scene does not inherit them.
        /// </summary>
        void OnDestroy()
        {
            a_sr = null;
            SelectPhoto.HasNext = false;
            SelectPhoto.LevelBlockName = null;
            SelectPhoto.IsCompany = false;
        }
    }
}
