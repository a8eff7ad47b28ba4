/*
 * Turns level parameters into a LevelModel and, on construction, copies them into the static
 * MainMenu.SelectPhoto and MainMenu.Sate settings. Two coroutines then load a scene asynchronously
 * after requesting a fullscreen banner, and one of them spins a clock object while it waits.
 */
using UnityEngine;

namespace Assets.scripts.All
{
    public class Level
    {
        private readonly LevelModel _currentLevel;

        private C_ChoiseImage img = new C_ChoiseImage();
        /// <summary>
        /// Image lists arrive as space-separated names, so "cat dog" becomes {"cat", "dog"}; a null
        /// string would throw in Split.
        /// </summary>
        public Level(int levelBlock, int levelNumber, string levelType, string levelImages, string levelImages2, Vector2 levelPartCount, GameObject image, GameObject clock)
        {
            _currentLevel = new LevelModel()
            {
                clock = clock,
                image = image,
                LevelBlock = levelBlock,
                LevelNumber = levelNumber,
                LevelType = levelType,
                LevelImages = levelImages.Split(' '),
                LevelImages2 = levelImages2.Split(' '),
                LevelPartCount = levelPartCount,
            };
            LoadLevel();
        }

        public Level(int levelBlock, int levelNumber, string levelType, string levelImages, string levelImages2, Vector2 levelPartCount)
        {
            _currentLevel = new LevelModel()
            {

                LevelBlock = levelBlock,
                LevelNumber = levelNumber,
                LevelType = levelType,
                LevelImages = levelImages.Split(' '),
                LevelImages2 = levelImages2.Split(' '),
                LevelPartCount = levelPartCount,
            };
            LoadLevel();
        }

        public Level(LevelModel currentLevel)
        {
            _currentLevel = currentLevel;
            LoadLevel();
        }
        public void LoadLevel()
        {
            // GetInt returns 0 when "Exampling" was never saved, so combined levels request the
            // example until that key holds a non-zero value.
            if (_currentLevel.LevelType == "Combined" && PlayerPrefs.GetInt("Exampling") == 0)
            {
                MainMenu.Sate.Example = true;

            }
            // HasNext is only raised here and is never cleared.
            if (MainMenu.SelectPhoto.MaxCurrent == _currentLevel.LevelNumber) MainMenu.SelectPhoto.HasNext = true;
            MainMenu.SelectPhoto.IsPhoto = false;
            MainMenu.SelectPhoto.IsCompany = true;
            MainMenu.SelectPhoto.N = (int)_currentLevel.LevelPartCount.x;
            MainMenu.SelectPhoto.M = (int)_currentLevel.LevelPartCount.y;
            MainMenu.SelectPhoto.Path = _currentLevel.LevelImages[0];
            // Falls back to the first image when LevelImages2 is null, which only a LevelModel
            // passed to the third constructor can cause.
            MainMenu.SelectPhoto.Path2 = (_currentLevel.LevelImages2 ?? _currentLevel.LevelImages)[0];

            // The resource path is just the image name; the second image is loaded only when
            // exactly two names were given.
            MainMenu.SelectPhoto.UsingImage = (Texture2D)Resources.Load(string.Format("{0}", _currentLevel.LevelImages[0]), typeof(Texture2D));
            if (_currentLevel.LevelImages.Length == 2)
            {
                MainMenu.SelectPhoto.UsingImageSecond = (Texture2D)Resources.Load(string.Format("{0}", _currentLevel.LevelImages[1]), typeof(Texture2D));
            }
            MainMenu.Sate.LevelType  = _currentLevel.LevelType  ;
        }
        public System.Collections.IEnumerator c_Rotate(string level)
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            _currentLevel.image.SetActive(true);
            var async = Application.LoadLevelAsync(level);
            while (!async.isDone)
            {
                Debug.Log(async.isDone);
                // The clock turns 90 degrees per second clockwise, independent of frame rate,
                // until the load completes.
                _currentLevel.clock.transform.eulerAngles += new Vector3(0, 0, -90f * Time.deltaTime);
                yield return true;
            }
        }

        public System.Collections.IEnumerator c_Rotate1(string level)
        {
            ManagerGoogle.Instance.ShowFullscreenBanner();
            var async = Application.LoadLevelAsync(level);
            while (!async.isDone)
            {
                Debug.Log(async.isDone);
                yield return true;
            }

        }
    }
}
