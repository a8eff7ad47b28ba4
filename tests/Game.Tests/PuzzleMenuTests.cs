/*
 * Drives the puzzles program's main menu through the Play harness and checks what each screen
 * leaves behind in PlayerPrefs, in SelectPhoto's statics and in Play.Scene. Static state survives
 * from one test to the next, so every test starts with Fresh, which clears the language and the
 * Sate flags before starting at Main-. Taps, drags and waits are text commands passed to Play.Do,
 * and objects are read back with Play.Find. Each test expects Engine.Errors to stay empty.
 */
using Assets.scripts;
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PuzzleMenuTests
    {
        /// <summary>A fresh puzzles program at Main-, with the static state of an earlier test cleared.</summary>
        static void Fresh(SystemLanguage system = SystemLanguage.English)
        {
            // Clearing the language makes the menu choose it again from saved prefs or the system
            // language; otherwise the language set by an earlier test would carry over.
            Language.SetLang(C_Enums.Local.none);
            Sate.IsGame = Sate.IsRandom = false;
            // The system language is swapped in only for start-up and then set back to English, so
            // later tests see the default.
            Application.systemLanguage = system;
            Play.Start("puzzles");
            Application.systemLanguage = SystemLanguage.English;
        }

        static bool Active(string name) { return Play.Find(name).activeInHierarchy; }
        /// <summary>
        /// The raised flag is drawn at sorting order 2 and the others at 0, as the first test
        /// asserts.
        /// </summary>
        static int Order(string flag) { return Play.Find(flag).GetComponent<SpriteRenderer>().sortingOrder; }
        static string Sprite(GameObject go) { return go.GetComponent<SpriteRenderer>().sprite.name; }

        [Fact]
        public void StartUpFillsTheSharedStateAndRaisesTheFlagOfTheLanguage()
        {
            Fresh(SystemLanguage.French);
            Assert.Equal("Main-", Play.Scene);
            // With no saved language, French from the system is saved under Language as 5.
            Assert.Equal(5, PlayerPrefs.GetInt("Language"));
            Assert.Equal(2, Order("fr"));
            Assert.Equal(0, Order("en"));
            Assert.NotNull(SplitTexture.BackSprite);
            Assert.Equal("Maintenant, vous pouvez jouer le jeu Car", Winner.GetText("Car"));
            // A saved language wins over the system's.
            Language.SetLang(C_Enums.Local.none);
            // With the language cleared and Language set to 4, reloading scene 1 makes the menu
            // read the saved value; the 0.3 s wait lets start-up finish before the flags are read.
            // The value 4 raises ru.
            PlayerPrefs.SetInt("Language", 4);
            Application.LoadLevel(1);
            Play.Wait(0.3f);
            Assert.Equal(2, Order("ru"));
            Assert.Equal(0, Order("fr"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void FlagsFanOutAndTheChosenOneIsSavedWhileTheLockSwallowsTaps()
        {
            Fresh();
            // Tapping the current flag fans the others out. The Kompany tap that follows is
            // swallowed, so StartsGames stays hidden.
            Play.Do("tap en", "tap Kompany");
            Assert.False(Active("StartsGames"));
            Play.Wait(1);
            // After a second the flags have fanned out, with pt at x 2, and the Lock collider is
            // off.
            Assert.Equal(2f, Play.Find("pt").transform.position.x, 3);
            Assert.False(Play.Find("Lock").GetComponent<Collider>().enabled);
            // Picking pt saves 3, raises pt and moves it from its fanned-out x of 2 to 8.
            Play.Do("tap pt", "wait 1");
            Assert.Equal(3, PlayerPrefs.GetInt("Language"));
            Assert.Equal(2, Order("pt"));
            Assert.Equal(8f, Play.Find("pt").transform.position.x, 3);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CompaniesScrollShowStarsAndLoadAMap()
        {
            Fresh();
            // A stored 3 under CompanuCar2 should show as the Star3 sprite on Car's second child.
            PlayerPrefs.SetInt("CompanuCar2", 3);
            Play.Do("tap Kompany", "wait 0.1");
            Assert.Equal("Star3", Sprite(Play.Find("Car").transform.GetChild(1).gameObject));
            // A drag from x 0.4 to -5 scrolls the strip so that StartsGames ends left of -5. A
            // drag is not a tap, so the scene stays Main-.
            Play.Do("down 0.4 0.5", "move -5 0.5", "wait 1", "up -5 0.5", "wait 0.3");
            float x = Play.Find("StartsGames").transform.position.x;
            Assert.True(x < -5f);
            Assert.Equal("Main-", Play.Scene);
            Play.Do("tap Car", "wait 0.1");
            Assert.Equal("CarLevel", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Theory]
        [InlineData("Turn", "Play2", 4, 4)]
        [InlineData("Fifteen", "Play1", 3, 2)]
        [InlineData("Combined", "Play3", 6, 6)]
        public void ARandomPictureStartsItsModeAtTheChosenSize(string mode, string size, int n, int m)
        {
            Fresh();
            // Random mode takes a mode and then a picture, after which FotoBack offers the size
            // buttons.
            Play.Do("tap Random", "tap " + mode, "tap Basket1");
            Assert.True(Active("FotoBack"));
            Play.Do("tap " + size, "wait 0.3");
            Assert.Equal(mode, Play.Scene);
            // Each size button maps to a grid per mode, as the InlineData lists: Play1 in Fifteen
            // gives 3 by 2, and Play3 in Combined gives 6 by 6.
            Assert.Equal(n, SelectPhoto.N);
            Assert.Equal(m, SelectPhoto.M);
            Assert.Equal("Basket1", SelectPhoto.Path);
            Assert.NotNull(SelectPhoto.UsingImage);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TwoPhotosChangeTakesTwoPicturesAndItsOwnSizes()
        {
            Fresh();
            // TwoPhotosChange needs two pictures, so Play stays hidden after the first one.
            Play.Do("tap Random", "tap TwoPhotosChange", "tap Basket1");
            Assert.False(Active("Play"));
            // Back undoes the first pick: the picture can be picked again and the next one is the first.
            Play.Do("tap BackButton", "tap Bicycle1");
            Assert.False(Active("Play"));
            // Play3 gives 5 by 9 here, not Combined's 6 by 6. UsingImageSecond holds Basket1
            // because Bicycle1 became the first picture after Back.
            Play.Do("tap Basket1", "tap Play3", "wait 0.3");
            Assert.Equal("TwoPhotosChange", Play.Scene);
            Assert.Equal(5, SelectPhoto.N);
            Assert.Equal(9, SelectPhoto.M);
            Assert.Equal("Basket1", SelectPhoto.UsingImageSecond.name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AHexPictureStartsWithPlayAndNamesItsPieces()
        {
            Fresh();
            // Hex modes offer a single Play button instead of sizes.
            Play.Do("tap Random", "tap HexCombined", "tap Scales1Hex", "tap Play", "wait 0.3");
            Assert.Equal("HexCombined", Play.Scene);
            // Path2 names the picture's folder under Stiralka; its Hex sprites are expected to
            // number 7.
            Assert.Equal(7, Resources.LoadAll<Sprite>("Stiralka/" + SelectPhoto.Path2 + "Hex").Length);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PicturesBeyondTheBlocksProgressAreLockedAndRefuseATap()
        {
            Fresh();
            // CarLevel is set to 2 and the scene is reloaded so that the galleries read it.
            PlayerPrefs.SetInt("CarLevel", 2);
            Application.LoadLevel(1);
            Play.Wait(0.3f);
            Play.Do("tap Random", "tap Exchange");
            // Car2 is open and Car3 is locked. Basket2 is locked as well, since no Basket progress
            // is saved.
            Assert.True(Play.Find("Car2").GetComponent<Collider>().enabled);
            Assert.False(Play.Find("Car3").GetComponent<Collider>().enabled);
            Assert.False(Play.Find("Basket2").GetComponent<Collider>().enabled);
            Play.Do("tap Car3");
            Assert.False(Active("Play"));
            // The HexExchange gallery applies the same rule to the Hex pictures.
            Play.Do("tap BackButton", "tap HexExchange");
            Assert.True(Play.Find("Car2Hex").GetComponent<Collider>().enabled);
            Assert.False(Play.Find("Orchestra3Hex").GetComponent<Collider>().enabled);
        }

        [Fact]
        public void BackUndoesOneScreenAtATimeAndNothingOnTheFirst()
        {
            Fresh();
            // This goes four screens deep: the menu, RandomGames, the gallery and the size choice.
            // Each Back below returns one screen.
            Play.Do("tap Random", "tap Turn", "wait 1.5", "tap Basket1", "tap BackButton");
            Assert.False(Active("Play"));
            Assert.True(Active("CubGalery"));
            Play.Do("tap BackButton");
            Assert.True(Active("RandomGames"));
            Play.Do("tap BackButton");
            // On the first screen the Back button itself is hidden.
            Assert.True(Active("Buttons"));
            Assert.False(Active("BackButton"));
            // On the first screen the button has nothing to undo.
            Play.Find("BackButton").SetActive(true);
            Play.Do("tap BackButton");
            Assert.True(Active("Buttons"));
            Assert.Empty(Engine.Errors);
        }
    }
}
