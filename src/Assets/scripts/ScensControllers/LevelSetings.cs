/*
 * Drives the level map for one level set. Start resets shared flags in Sate, SelectPhoto and
 * Winner, reads the saved highest open level from PlayerPrefs under a key chosen by ThiLevelsEnum,
 * and fills in the star sprites and the caption. UnlockLevel then swaps Locked objects for
 * UnLocked ones up to that level. Once every level is open, it also wakes the target button and
 * blinks Anim. ShowStars opens the Canvas and disables the map colliders, NO turns them back on,
 * and OK closes the dialog and opens a store page for the set. Star1 to Star3 read
 * LevelsController.LevelModel, pick a grid size for its LevelType and start the level.
 */
using Assets.scripts.Enums;
using Assets.scripts.MainMenu;
using Assets.scripts.All;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Globalization;

namespace Assets.scripts.ScensControllers
{

    class LevelSetings : MonoBehaviour
    {
        /// <summary>
        /// Every switch in the class branches on this value, so it selects the PlayerPrefs keys,
        /// the caption, the star keys and the store page together.
        /// </summary>
        public LevelsEnum ThiLevelsEnum;
        /// <summary>
        /// Slot i shows the sprite whose index is stored under the star key numbered i + 1.
        /// </summary>
        public SpriteRenderer[] StarsRenderers;
        /// <summary>
        /// Locked and UnLocked are parallel by level position, and index i is swapped when level i
        /// + 1 is open. The loops run to Locked.Length but index UnLocked, so UnLocked needs at
        /// least as many entries.
        /// </summary>
        public GameObject[] Locked;
        public GameObject[] UnLocked;
        /// <summary>
        /// Indexed directly by saved star values, so each stored value must lie inside this array;
        /// an unset key reads as 0 and shows element 0.
        /// </summary>
        public Sprite[] StarSprite;

        public Canvas Canvas;
        public Text text;
        public GameObject Anim;
        /// <summary>
        /// Held still with speed 0 and its collider off until UnlockLevel finds every level open.
        /// </summary>
        public Animator Button;

        void Start()
        {
            // The same "Companu" + enum-name prefix is rebuilt in ShowOpenStars for the star
            // keys, so the two must stay identical.
            Sate.PPPath = "Companu" + ThiLevelsEnum;
            Sate.IsRandom = false;
            // Level sets it again only for the highest open level, so a win of a lower one keeps the progress.
            SelectPhoto.HasNext = false;
            Winner.IsTarget = false;


            // Stays 1 when no case matches; in that case LevelBlockName also keeps its earlier
            // value, and the write of 1 below goes to that earlier key.
            int currlvl = 1;
            ShowOpenStars();
            try
            {
                // The empty catch blocks let Start go on if Button or Anim is unassigned or the
                // button has no Collider.
                Button.speed = 0;
                Button.gameObject.GetComponent<Collider>().enabled = false;
            }
            catch
            {
            }
            try
            {
                Anim.SetActive(false);
            }
            catch
            {
            }
            try
            {
                print(CultureInfo.CurrentUICulture.Name);
                switch (ThiLevelsEnum)
                {
                    case LevelsEnum.Phone:
                        // PlayerPrefs.GetInt returns 0 for an unset key, so a fresh install maps
                        // to level 1, while a saved 4 stays 4; each case repeats this with its own
                        // key.
                        currlvl = PlayerPrefs.GetInt("PhoneLevel")!=0?PlayerPrefs.GetInt("PhoneLevel"):1;
                        SelectPhoto.LevelBlockName = "PhoneLevel";

                        // GetText joins the localized phrase and the name with a space, e.g. in
                        // English Now you can play the game Baby Phone. The cases that pass
                        // string.Empty get the phrase plus a trailing space.
                        text.text = Winner.GetText("Baby Phone");

                        break;
                    case LevelsEnum.Proff:
                        currlvl = PlayerPrefs.GetInt("ProffLevel") != 0 ? PlayerPrefs.GetInt("ProffLevel") : 1;
                        SelectPhoto.LevelBlockName = "ProffLevel";

                        text.text = Winner.GetText("Professions");

                        break;
                    case LevelsEnum.Shop:
                        currlvl = PlayerPrefs.GetInt("ShopLevel") != 0 ? PlayerPrefs.GetInt("ShopLevel") : 1;
                        SelectPhoto.LevelBlockName = "ShopLevel";

                        text.text = Winner.GetText("Baby Shop");

                        break;
                    case LevelsEnum.Supermarket:
                        currlvl = PlayerPrefs.GetInt("SupermarketLevel") != 0 ? PlayerPrefs.GetInt("SupermarketLevel") : 1;
                        SelectPhoto.LevelBlockName = "SupermarketLevel";

                        text.text = Winner.GetText(string.Empty);

                        break;

                    case LevelsEnum.Basket:
                        currlvl = PlayerPrefs.GetInt("BasketLevel") != 0 ? PlayerPrefs.GetInt("BasketLevel") : 1;
                        SelectPhoto.LevelBlockName = "BasketLevel";

                        text.text = Winner.GetText(string.Empty);

                        break;

                    case LevelsEnum.Bicycle:
                        currlvl = PlayerPrefs.GetInt("BicycleLevel") != 0 ? PlayerPrefs.GetInt("BicycleLevel") : 1;
                        SelectPhoto.LevelBlockName = "BicycleLevel";

                        text.text = Winner.GetText(string.Empty);

                        break;

                    case LevelsEnum.Car:
                        currlvl = PlayerPrefs.GetInt("CarLevel") != 0 ? PlayerPrefs.GetInt("CarLevel") : 1;
                        SelectPhoto.LevelBlockName = "CarLevel";

                        text.text = Winner.GetText("Kid's Car");

                        break;

                    case LevelsEnum.Scales:
                        currlvl = PlayerPrefs.GetInt("ScalesLevel") != 0 ? PlayerPrefs.GetInt("ScalesLevel") : 1;
                        SelectPhoto.LevelBlockName = "ScalesLevel";

                        text.text = Winner.GetText(string.Empty);

                        break;

                    case LevelsEnum.Garden:
                        currlvl = PlayerPrefs.GetInt("GardenLevel") != 0 ? PlayerPrefs.GetInt("GardenLevel") : 1;
                        SelectPhoto.LevelBlockName = "GardenLevel";

                        text.text = Winner.GetText(string.Empty);

                        break;

                    case LevelsEnum.Orchestra:
                        currlvl = PlayerPrefs.GetInt("OrchestraLevel") != 0 ? PlayerPrefs.GetInt("OrchestraLevel") : 1;
                        SelectPhoto.LevelBlockName = "OrchestraLevel";

                        text.text = Winner.GetText(string.Empty);
                        
                        break;
                }
                // Writing 1 back makes sure the key exists afterwards; when 1 was already saved
                // this only rewrites it.
                if (currlvl == 1)
                {
                    PlayerPrefs.SetInt(SelectPhoto.LevelBlockName, currlvl);
                }
                print(1);
            }
            catch (PlayerPrefsException)
            {
                print(2);
                // Only a PlayerPrefsException lands here, and it stores 1 under the set's key. Any
                // other exception, such as one from Winner.GetText before DictInit, ends Start
                // before UnlockLevel runs.
                switch (ThiLevelsEnum)
                {
                    case LevelsEnum.Phone:
                        PlayerPrefs.SetInt("PhoneLevel", 1);

                        break;
                    case LevelsEnum.Proff:
                        PlayerPrefs.SetInt("ProffLevel", 1);

                        break;
                    case LevelsEnum.Shop:
                        PlayerPrefs.SetInt("ShopLevel", 1);

                        break;
                    case LevelsEnum.Supermarket:
                        PlayerPrefs.SetInt("SupermarketLevel", 1);

                        break;

                    case LevelsEnum.Basket:
                        PlayerPrefs.SetInt("BasketLevel", 1);

                        break;

                    case LevelsEnum.Bicycle:
                        PlayerPrefs.SetInt("BicycleLevel", 1);

                        break;

                    case LevelsEnum.Car:
                        PlayerPrefs.SetInt("CarLevel", 1);

                        break;

                    case LevelsEnum.Scales:
                        PlayerPrefs.SetInt("ScalesLevel", 1);

                        break;

                    case LevelsEnum.Garden:
                        PlayerPrefs.SetInt("GardenLevel", 1);

                        break;

                    case LevelsEnum.Orchestra:
                        PlayerPrefs.SetInt("OrchestraLevel", 1);

                        break;
                }
            }
            UnlockLevel(currlvl);
        }

        /// <summary>
        /// Rebuilds the prefix from Start and appends a 1-based slot number, e.g. Car slot 0 reads
        /// CompanuCar1. A stored value outside StarSprite throws, and because this runs before the
        /// try blocks in Start, it stops Start.
        /// </summary>
        void ShowOpenStars()
        {
            string lvl = "Companu" + ThiLevelsEnum;
            for (int i = 0; i < StarsRenderers.Length; i++)
            {
                StarsRenderers[i].sprite = StarSprite[PlayerPrefs.GetInt(lvl + (i + 1))]; 
            }
        }

        /// <summary>
        /// Stores pos as SelectPhoto.MaxCurrent and opens the first pos positions, capped at
        /// Locked.Length: with pos 3 and ten locks, indices 0 to 2 switch. The target button and
        /// Anim only come alive when pos exceeds Locked.Length, e.g. 11 with ten locks.
        /// </summary>
        void UnlockLevel(int pos)
        {
            SelectPhoto.MaxCurrent = pos;
            for (int i = 0; (i < pos) && (i < Locked.Length); i++)
            {
                Locked[i].SetActive(false);
                UnLocked[i].SetActive(true);
            }
            if(pos > Locked.Length)
                try
                {
                    Button.speed = 1;
                    Button.gameObject.GetComponent<Collider>().enabled = true;
                    Anim.SetActive(true);
                    StartCoroutine(_anim());
                }
                catch
                {
                }
        }

        /// <summary>
        /// Called by LevelsController when the target button is hit. It goes straight to OK, and
        /// any exception from OK, such as an unassigned Canvas, is swallowed.
        /// </summary>
        public void ShowCanvas()
        {
            try
            {
                OK();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the dialog and blocks clicks on the map by disabling each UnLocked object's
        /// Collider. When an object has none, reading enabled throws and the catch uses the
        /// collider on its first child instead; NO mirrors these steps.
        /// </summary>
        public void ShowStars()
        {
            Canvas.gameObject.SetActive(true);

            for (int i = 0; i < Locked.Length; i++)
            {
                try
                {
                    UnLocked[i].GetComponent<Collider>().enabled = false;
                }
                catch
                {
                    UnLocked[i].transform.GetChild(0).gameObject.GetComponent<Collider>().enabled = false;
                }
            }

        }

        /// <summary>
        /// Closes the dialog through NO first, then opens the page for ThiLevelsEnum; a set with no
        /// case only closes the dialog.
        /// </summary>
        public void OK()
        {
            NO();
            switch (ThiLevelsEnum)
            {
                case LevelsEnum.Phone:
                    Application.OpenURL("market://details?id=com.example.phone");

                    break;
                case LevelsEnum.Proff:
                    Application.OpenURL("market://details?id=com.example.professions");

                    break;
                case LevelsEnum.Shop:
                    Application.OpenURL("market://details?id=com.example.shop");

                    break;

                case LevelsEnum.Supermarket:
                    Application.OpenURL("market://details?id=com.example.supermarket");

                    break;

                case LevelsEnum.Basket:
                    Application.OpenURL("market://details?id=com.example.balloon");

                    break;

                case LevelsEnum.Bicycle:
                    Application.OpenURL("market://details?id=com.example.bicycle");

                    break;

                case LevelsEnum.Car:
                    Application.OpenURL("market://details?id=com.example.car");

                    break;

                case LevelsEnum.Scales:
                    Application.OpenURL("market://details?id=com.example.cafe");

                    break;

                case LevelsEnum.Garden:
                    Application.OpenURL("market://details?id=com.example.puddles");

                    break;

                case LevelsEnum.Orchestra:
                    Application.OpenURL("market://details?id=com.example.circus");

                    break;
            }
        }

        /// <summary>
        /// Re-enables the colliders ShowStars turned off, with the same first-child fallback, then
        /// hides the Canvas.
        /// </summary>
        public void NO()
        {
            for (int i = 0; i < Locked.Length; i++)
            {
                try
                {
                    UnLocked[i].GetComponent<Collider>().enabled = true;
                }
                catch
                {
                    UnLocked[i].transform.GetChild(0).gameObject.GetComponent<Collider>().enabled = true;
                }
            }

            Canvas.gameObject.SetActive(false);
        }

        /// <summary>
        /// One-star choice for the item released in LevelsController, so
        /// LevelsController.LevelModel must already be set. It stores 1 in Sate.PPVal, sets the
        /// part grid for the level type and starts a Level coroutine on this component; a LevelType
        /// with no case keeps its existing LevelPartCount.
        /// </summary>
        public void Star1()
        {
           Sate.PPVal = 1;
            switch (LevelsController.LevelModel.LevelType)
            {
                case "Fifteen":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(3, 2);

                    break;

                case "Turn":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(2, 2);

                    break;

                case "Exchange":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(2, 2);

                    break;

                case "Combined":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(2, 2);

                    break;

                case "TwoPhotosChange":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(2, 6);

                    break;
            }
            StartCoroutine(new Level(LevelsController.LevelModel).c_Rotate1(LevelsController.LevelModel.LevelType));
        }

        /// <summary>
        /// Same flow with PPVal 2: every type gets 4 by 4 except TwoPhotosChange, which gets 3 by
        /// 8, so each grid is larger than its one-star size.
        /// </summary>
        public void Star2()
        {
            Sate.PPVal = 2;
            switch ( LevelsController.LevelModel.LevelType)
            {
                case "Fifteen":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(4, 4);

                    break;

                case "Turn":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(4, 4);

                    break;

                case "Exchange":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(4, 4);

                    break;

                case "Combined":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(4, 4);

                    break;

                case "TwoPhotosChange":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(3, 8);

                    break;
            }
            StartCoroutine(new Level(LevelsController.LevelModel).c_Rotate1(LevelsController.LevelModel.LevelType));
        }

        /// <summary>
        /// Same flow with PPVal 3 and the largest grids. LevelsController also uses PPVal 3 for
        /// types starting with H, but it skips this grid step.
        /// </summary>
        public void Star3()
        {
            Sate.PPVal = 3;
            switch (LevelsController.LevelModel.LevelType)
            {
                case "Fifteen":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(5, 5);

                    break;

                case "Turn":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(6, 6);

                    break;

                case "Exchange":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(6, 6);

                    break;

                case "Combined":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(6, 6);

                    break;

                case "TwoPhotosChange":
                    LevelsController.LevelModel.LevelPartCount = new Vector2(5, 9);

                    break;
            }
            StartCoroutine(new Level(LevelsController.LevelModel).c_Rotate1(LevelsController.LevelModel.LevelType));
        }

        /// <summary>
        /// UnlockLevel shows Anim just before starting this, so each round is 4 s visible and 12 s
        /// hidden, repeating with no exit.
        /// </summary>
        IEnumerator _anim()
        {
            while (true)
            {
                yield return new WaitForSeconds(4f);
                Anim.SetActive(false);

                yield return new WaitForSeconds(12f);
                Anim.gameObject.SetActive(true);
            }
        }

        void OnDestroy()
        {
            print(5);
        }
    }
}
