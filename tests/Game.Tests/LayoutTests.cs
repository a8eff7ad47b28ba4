/*
 * Exercises the layout program's menu, level list, unlock table and sticker album by sending
 * pointer commands through Play. It then checks scene names, sprites, prefs and the lines the
 * engine prints. Open starts the program, optionally runs a setup action, and taps the menu button
 * for the wanted screen, while Sprite and LastOpened read back what a tap produced. Several tests
 * rely on the button rule that a press only highlights and the action fires on a release over the
 * same button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LayoutTests
    {
        static string Sprite(string name) { return Play.Find(name).GetComponent<SpriteRenderer>().sprite.name; }
        /// <summary>
        /// Returns the newest line starting with open:, so the table test can compare the link Yes
        /// opens with the one Purchase opened. Enumerable.Last throws if there is no such line.
        /// </summary>
        static string LastOpened() { return Engine.Output.Last(l => l.StartsWith("open: ")); }

        /// <summary>The layout program's start (boot, then Menu), and the screen its menu button opens.</summary>
        static void Open(string screen, System.Action before = null)
        {
            // The before action lets a test set prefs that the menu already shows on arrival, as
            // the music test does.
            Play.Start("layout", before: before);
            // The start lands on Menu, so only other screens need a tap on the button named Button
            // plus the screen.
            if (screen != "Menu") Play.Do("tap Button" + screen, "wait 0.1");
            Assert.Equal(screen, Play.Scene);
        }

        [Fact]
        public void APressShowsThePressedSpriteAndOnlyAReleaseOnTheButtonRunsIt()
        {
            Open("Menu");
            // A press at (0, 1), over ButtonLevels, swaps in the pressed sprite and sets focus
            // without opening anything.
            Play.Do("down 0 1");
            Assert.Equal("ButtonLevelsPressed", Sprite("ButtonLevels"));
            Assert.True(Play.Find("ButtonLevels").GetComponent<ButtonController>().focus);
            // Moving off the button restores the normal sprite, and a release there at (3, 1)
            // leaves the scene unchanged.
            Play.Do("move 3 1");
            Assert.Equal("ButtonLevels", Sprite("ButtonLevels"));
            Play.Do("up 3 1", "wait 0.2");
            Assert.Equal("Menu", Play.Scene);
            // Pressing, sliding off and sliding back on brings the pressed sprite back, so a
            // release on the button still opens Levels.
            Play.Do("down 0 1", "move 3 1", "move 0 1");
            Assert.Equal("ButtonLevelsPressed", Sprite("ButtonLevels"));
            Play.Do("up 0 1", "wait 0.1");
            Assert.Equal("Levels", Play.Scene);
        }

        [Fact]
        public void SoundsAndMusicToggleTheirPrefsAndSpritesAndClicksSoundOnlyWhileSoundsAreOn()
        {
            Open("Menu", () => PlayerPrefs.SetInt("MusicEnabled", 0));
            Assert.Equal("MusicOff", Sprite("Music"));
            Assert.Equal("Sounds", Sprite("Sounds"));
            Play.Do("tap Music");
            Assert.Equal(1, PlayerPrefs.GetInt("MusicEnabled"));
            Assert.Equal("Music", Sprite("Music"));
            Play.Do("tap Sounds");
            Assert.Equal(0, PlayerPrefs.GetInt("SoundsEnabled"));
            Assert.Equal("SoundsOff", Sprite("Sounds"));
            // The count of 2 is taken after the Music and Sounds taps. With sounds now off, the
            // next taps on Rate and Music must add no click.
            int clicks = Engine.Output.Count(l => l.StartsWith("sound: click"));
            Assert.Equal(2, clicks);
            Play.Do("tap Rate", "tap Music");
            Assert.Equal(clicks, Engine.Output.Count(l => l.StartsWith("sound: click")));
        }

        [Fact]
        public void ATapOnAnUnlockedGameOpensItAndASwipeMovesTheListInstead()
        {
            Open("Levels");
            // The first drag pulls the list left and the longer drag to the right brings it back.
            // After the wait the list settles at x 0.
            Play.Do("drag -6 -0.5 -9 -0.5", "drag -1.5 -0.5 5 -0.5", "wait 1");
            Assert.Equal(0f, Play.Find("List").transform.position.x, 1);
            // A 4-unit drag to the left moves the list from 0 to -4, so inside its range the list
            // follows the finger one to one.
            Play.Do("drag 4 -0.5 0 -0.5", "wait 1");
            Assert.Equal(-4f, Play.Find("List").transform.position.x, 1);
            Assert.False(Play.Scene != "Levels" || Play.Find("Table").activeSelf);
            // The tap on Mosaic prints a load failure, yet ActiveMiniGame has already been set to
            // number 5.
            Play.Do("tap Mosaic", "wait 0.1");
            Assert.True(Play.Printed("Scene 'Mosaic' couldn't be loaded"));
            Assert.Equal(5, MoneyController.Instance.ActiveMiniGame.MiniGameNumber);
            Play.Do("tap Carte", "wait 0.1");
            Assert.Equal("paru", Play.Scene);
            // Each entry holds a button name and the scene it should open, separated by one space.
            foreach (var game in new[] { "Contours0 point", "Cleaning0 stiralka" })
            {
                Open("Levels");
                Play.Do("tap " + game.Split(' ')[0], "wait 0.1");
                Assert.Equal(game.Split(' ')[1], Play.Scene);
            }
        }

        [Fact]
        public void TheListSettlesIntoItsRangeAfterASwipeThatBeganOnAGameButton()
        {
            Open("Levels");
            // Two 7-unit left swipes from 0 would carry the list to -14, but after the wait it
            // rests at -7.5.
            Play.Do("drag 4 -0.5 -3 -0.5", "drag 4 -0.5 -3 -0.5", "wait 1");
            Assert.Equal(-7.5f, Play.Find("List").transform.position.x, 1);
        }

        [Fact]
        public void TheUnlockTableLeadsToThePurchaseAndHidesAndNothingUnlocks()
        {
            Open("Menu");
            // Purchase is tapped first to record the link it opens, because the table's Yes must
            // open the same one.
            Play.Do("tap Purchase");
            string purchase = LastOpened();
            Play.Do("tap ButtonLevels", "wait 0.1");
            // Contours1 is locked, so the tap shows the table and sets TableActive instead of
            // opening the game.
            Play.Do("tap Contours1");
            Assert.True(Play.Find("Table").activeSelf);
            Assert.True(MoneyController.Instance.TableActive);
            // After Yes the table stays flagged for a moment with Yes's collider off, so a second
            // Yes cannot register. It then hides, clears TableActive and turns the collider back
            // on.
            Play.Do("tap Yes", "wait 0.2");
            Assert.Equal(purchase, LastOpened());
            Assert.True(MoneyController.Instance.TableActive);
            Assert.False(Play.Find("Yes").GetComponent<CircleCollider2D>().enabled);
            Play.Do("wait 0.2");
            Assert.False(Play.Find("Table").activeSelf);
            Assert.False(MoneyController.Instance.TableActive);
            Assert.True(Play.Find("Yes").GetComponent<CircleCollider2D>().enabled);
            // No closes the table raised by Cleaning1 and the screen stays on Levels.
            Play.Do("tap Cleaning1", "tap No", "wait 0.5");
            Assert.False(Play.Find("Table").activeSelf);
            Assert.Equal("Levels", Play.Scene);
        }

        [Fact]
        public void LayoutButtonsChangeScreenAndStoreButtonsPrintTheirAddresses()
        {
            Open("Menu");
            // Only the prefixes of the two store lines are checked.
            Play.Do("tap Rate", "tap MoreGames");
            Assert.True(Play.Printed("open: market://details?id="));
            Assert.True(Play.Printed("open: market://search?q=pub:"));
            Play.Do("tap ButtonGalery", "wait 0.1", "tap ButtonMenu", "wait 0.1");
            Assert.True(Play.Printed("load: Galery"));
            Assert.Equal("Menu", Play.Scene);
            Play.Do("tap ButtonLevels", "wait 0.1", "tap ButtonMenu", "wait 0.1");
            Assert.True(Play.Printed("load: Levels"));
            Assert.Equal("Menu", Play.Scene);
        }

        [Fact]
        public void AStickerIsGivenCountedAndKeptOnlyWhereTheAlbumHoldsIt()
        {
            Open("Galery");
            Play.Do("tap Sticker0", "wait 0.1");
            Assert.False(Play.Find("Sticker0").activeSelf);
            Assert.Equal("1", Play.Find("CountStickers").GetComponent<UnityEngine.UI.Text>().text);
            // The drag from the tray at (-3, -3.8) to (3, 1) leaves the current sticker at (3, 1),
            // at z -1.
            Play.Do("drag -3 -3.8 3 1");
            Assert.True(Vector3.Distance(new Vector3(3, 1, -1), Galery.Instance.CurentSticker.transform.position) < 0.01f);
            // Sticker1 dragged to (-4, 2) ends back at its start, (0, -3.8), yet the count still
            // rises to 2.
            Play.Do("tap Sticker1", "wait 0.1", "drag 0 -3.8 -4 2");
            Assert.Equal("Sticker1", Galery.Instance.CurentSticker.GetComponent<SpriteRenderer>().sprite.name);
            Assert.True(Vector3.Distance(new Vector3(0, -3.8f, -1), Galery.Instance.CurentSticker.transform.position) < 0.01f);
            Assert.Equal("2", Play.Find("CountStickers").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void ALockedGameNeverOpensNorDoesAPressBehindTheTableOrAReleaseOffAGame()
        {
            Open("Levels");
            // Once Contours1 raises the table, taps on Contours0, ButtonMenu and Contours1 change
            // nothing.
            Play.Do("tap Contours1", "tap Contours0", "tap ButtonMenu", "tap Contours1", "wait 0.5");
            Assert.Equal("Levels", Play.Scene);
            // The drag ends at (-6, -3), off the game it began on, so the release opens nothing.
            Play.Do("tap No", "wait 0.5", "drag -6 -0.5 -6 -3", "wait 0.5");
            Assert.False(Play.Find("Table").activeSelf);
            Assert.Equal("Levels", Play.Scene);
            // Even after Yes the game stays locked, and point is never loaded.
            Play.Do("tap Contours1", "tap Yes", "wait 0.5", "tap Contours1", "wait 0.5");
            Assert.Equal("Levels", Play.Scene);
            Assert.False(Play.Printed("load: point"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AButtonOfTheAssociationTypeOpensThatGame()
        {
            Open("Levels");
            // The button's type is changed at run time and its press handler called directly. The
            // load prints a failure, but number 7 is recorded first.
            Play.Find("Association").GetComponent<ButtonController>().type = ButtonController.Button.PlayAssociation;
            Play.Do("call Association OnButtonPress", "wait 0.1");
            Assert.True(Play.Printed("Scene 'Association' couldn't be loaded"));
            Assert.Equal(7, MoneyController.Instance.ActiveMiniGame.MiniGameNumber);
        }
    }
}
