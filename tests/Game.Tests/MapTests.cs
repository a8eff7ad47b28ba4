/*
 * Checks the puzzles program's level maps: how saved prefs decide which levels are open, what
 * stars they show, and where a press on a level leads. Map resets the language and the Sate flags,
 * starts the program and writes the given prefs. It then taps Kompany and the block, so that the
 * map scene named after the block plus Level loads. Active and Stars read hierarchy state and star
 * sprites from that scene.
 */
using Assets.scripts.All;
using Assets.scripts.MainMenu;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MapTests
    {
        /// <summary>A fresh puzzles program (prefs set by the test), its company list, and the map of one block.</summary>
        static void Map(string block, params (string key, int value)[] prefs)
        {
            // Statics outlive a single test in the same process, so they are reset before each
            // start to keep earlier language and game flags out.
            Language.SetLang(C_Enums.Local.none);
            Sate.IsGame = Sate.IsRandom = false;
            Application.systemLanguage = SystemLanguage.English;
            Play.Start("puzzles");
            // Prefs are written after the start and before the map loads, so the map reads them.
            foreach (var p in prefs) PlayerPrefs.SetInt(p.key, p.value);
            Play.Do("tap Kompany", "tap " + block, "wait 0.3");
            Assert.Equal(block + "Level", Play.Scene);
        }

        static bool Active(string name) { return Play.Find(name).activeInHierarchy; }
        static string Stars(int level) { return Play.Find("Stars" + level).GetComponent<SpriteRenderer>().sprite.name; }

        [Fact]
        public void AMapShowsStarsOpensLevelsToTheProgressAndHeading()
        {
            Map("Car", ("CompanuCar1", 2));
            // With no CarLevel saved, progress reads as 1: level 1 is open and level 2 is locked.
            // The value 2 under CompanuCar1 shows as the MapStar2 sprite on level 1.
            Assert.Equal(1, PlayerPrefs.GetInt("CarLevel"));
            Assert.True(Active("Level1"));
            Assert.False(Active("Level2"));
            Assert.True(Active("Locked2"));
            // A locked level takes no press.
            Play.Do("click 0 0.5");
            Assert.False(Active("Canvas"));
            Assert.Equal("MapStar2", Stars(1));
            Assert.Equal("Now you can play the game Kid's Car", Play.Find("Heading").GetComponent<UnityEngine.UI.Text>().text);
            // The target's collider is still off at this progress.
            Assert.False(Play.Find("TargetButton").GetComponent<Collider>().enabled);
            // Every level open is not yet enough: the target wakes once the last one is won too.
            foreach (var progress in new[] { 3, 4 })
            {
                PlayerPrefs.SetInt("CarLevel", progress);
                // The map is reloaded for each progress so that it reads CarLevel again. Tapping
                // the target at both 3 and 4 still opens the store page only once.
                Application.LoadLevel("CarLevel");
                Play.Do("wait 0.3", "tap TargetButton");
            }
            Assert.True(Active("Level3"));
            Assert.True(Active("TargetBlink"));
            Assert.Equal(1f, Play.Find("TargetButton").GetComponent<Animator>().speed);
            Assert.Single(Engine.Output.FindAll(l => l == "open: market://details?id=com.example.car"));
            // The blink ends within about four seconds.
            Play.Wait(4.1f);
            Assert.False(Active("TargetBlink"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ALevelGrowsOnPressAndOpensItsGameAtTheChosenStars()
        {
            Map("Phone", ("PhoneLevel", 3));
            // A press alone grows level 1 to 1.2 times its scale before any release.
            Play.Do("down -5 0.5");
            Assert.Equal(1.2f, Play.Find("Level1").transform.localScale.x, 3);
            // A hex level starts at once with three stars.
            Play.Do("up -5 0.5", "wait 0.3");
            Assert.Equal("HexTurns", Play.Scene);
            Assert.Equal(3, Sate.PPVal);
            Application.LoadLevel("PhoneLevel");
            // Level 3 opens the star canvas instead of starting at once.
            Play.Do("wait 0.3", "tap Level3");
            Assert.True(Active("Canvas"));
            // Behind the canvas the levels take no taps; NO closes it.
            Play.Do("tap Level2");
            // While the canvas is up, the tap on Level2 leaves LevelNumber at 3 from the earlier
            // tap on Level3.
            Assert.Equal(3, Assets.scripts.ScensControllers.LevelsController.LevelModel.LevelNumber);
            Play.Do("tap NO");
            Assert.False(Active("Canvas"));
            Play.Do("tap Level2", "tap Star2", "wait 0.3");
            Assert.Equal("Fifteen", Play.Scene);
            Assert.Equal(4, SelectPhoto.N);
            Assert.Equal(4, SelectPhoto.M);
            Assert.Equal("Phone2", SelectPhoto.Path);
            Assert.Equal(2, Sate.PPVal);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BackReturnsToTheCompanyListWhereItWasAndEscapeToTheMenu()
        {
            Map("Basket");
            // Back leads to the company list, which is then dragged 6 units left.
            Play.Do("tap BackButton", "wait 0.5", "drag 3 0.5 -3 0.5", "wait 1");
            float x = Play.Find("StartsGames").transform.position.x;
            Assert.True(x < -1f);
            // Going back from the map again restores the list at the x it had, not at its start.
            Play.Do("tap Basket", "wait 0.3", "tap BackButton", "wait 1.5");
            Assert.Equal("Main-", Play.Scene);
            Assert.True(Active("StartsGames"));
            Assert.Equal(x, Play.Find("StartsGames").transform.position.x, 3);
            // Escape from the map also lands on Main-.
            Play.Do("tap Basket", "wait 0.3", "key Escape", "wait 1.5");
            Assert.Equal("Main-", Play.Scene);
            Assert.Empty(Engine.Errors);
        }
    }
}
