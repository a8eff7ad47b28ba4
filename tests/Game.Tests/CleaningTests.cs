/*
 * Drives the cleaning gallery and its picture scene through scripted input. Gallery reaches the
 * gallery from a fresh kids run via the main menu, Clean wipes the picture with four swipes,
 * Picture reads the shown picture's sprite name and Erased counts the mask pixels cleared so far.
 * PlayerPrefs set after Gallery change which pictures open later.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class CleaningTests
    {
        /// <summary>A first run through the main menu to the picture gallery (six pictures open).</summary>
        static void Gallery()
        {
            Play.Start("kids");
            Play.Do("tap Play", "wait 1", "tap Stiralka", "wait 1", "tap Stiralka", "wait 1");
        }

        static void Clean()
        {
            // Swipes at y -2.75, -0.75, 1.25 and 3.25, each from x -5 to 5.
            for (float y = -2.75f; y < 4; y += 2)
                Play.Do("drag -5 " + y + " 5 " + y);
            Play.Wait(2);
        }

        static string Picture { get { return Play.Find("Background").GetComponent<SpriteRenderer>().sprite.name; } }

        /// <summary>The mask pixels the eraser has cleared.</summary>
        static int Erased()
        {
            // ReadPixels copies from the active render texture, so the mask camera's target is
            // made active first.
            RenderTexture.active = Play.Find("MaskCamera").GetComponent<Camera>().targetTexture;
            var t = new Texture2D(100, 75);
            t.ReadPixels(new Rect(0, 0, 100, 75), 0, 0);
            // Only a 100 by 75 corner is read; a pixel with any alpha counts as cleared.
            return t.GetPixels().Count(c => c.a != 0);
        }

        [Fact]
        public void GalleryOpensAnOpenPictureAndGoesBack()
        {
            Gallery();
            Assert.Equal("menu_stiralka", Play.Scene);
            // Picture6 is locked, so the tap leaves the scene unchanged.
            Play.Do("tap Picture6", "wait 0.5");
            Assert.Equal("menu_stiralka", Play.Scene);
            Play.Do("tap Picture2");
            // The loading cover shows at once, before the scene changes.
            Assert.True(Play.Find("Loading").activeSelf);
            Play.Wait(0.5f);
            Assert.Equal("stiralka", Play.Scene);
            Assert.Equal("2", Picture);
            Assert.Equal("2", Play.Find("Dust").GetComponent<SpriteRenderer>().sprite.name);
            // Runs the gallery again from a fresh start to check Escape there.
            Gallery();
            Play.Do("key Escape", "wait 0.1");
            Assert.Equal("mainmenu", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CleanedPictureFinishesAndLeadsOn()
        {
            Gallery();
            Play.Do("tap Picture5", "wait 0.5");
            Assert.False(Play.Find("Next").activeSelf);
            Clean();
            Assert.True(Play.Printed("sound: scratch0"));
            Assert.True(Play.Printed("sound: m33"));
            Assert.NotNull(Play.Find("FinishEffect(Clone)"));
            Assert.True(Play.Find("Next").activeSelf);
            Assert.Equal(Vector3.one, Play.Find("Next").transform.localScale);
            // The picture after 5 is locked: next opens the first.
            Play.Do("tap Next", "wait 0.5");
            Assert.Equal("0", Picture);
            // Not rated yet: exit goes through the rating to the gallery.
            Play.Do("tap Exit", "wait 0.1");
            Assert.Equal("RateMeScene", Play.Scene);
            Play.Do("tap Star1", "wait 0.1");
            Assert.Equal("menu_stiralka", Play.Scene);
            // Now rated, Escape from a picture returns to the gallery, not to the rating.
            Play.Do("tap Picture1", "wait 0.5", "key Escape", "wait 0.1");
            Assert.Equal("menu_stiralka", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OnlyAPressOnTheDustErasesAndARestStopsTheScratch()
        {
            Gallery();
            // A press at (7, 0) misses the dust: it starts one scratch sound but clears nothing.
            Play.Do("tap Picture0", "wait 0.5", "down 7 0", "move 8 1", "wait 1");
            Assert.Equal(0, Erased());
            Assert.Single(Engine.Output, l => l.StartsWith("sound: scratch"));
            // The eraser (180 pixels shrunk 9 times) cuts 20 by 20 of the mask while held there.
            Play.Do("up 8 1", "down 0 0", "wait 0.1", "up 0 0");
            Assert.Equal(400, Erased());
        }

        [Fact]
        public void BackgroundDealsTheNextLevelOnlyAfterTheFinishAndWrapsPastTheOpenCount()
        {
            Gallery();
            // With one level open, pictures 0 and 1 are dealt, and the one after 1 wraps to 0.
            PlayerPrefs.SetInt("CleaningLevelsOpen", 1);
            // Before the finish, tapping the background keeps picture 0.
            Play.Do("tap Picture0", "wait 0.5", "tap Background");
            Assert.Equal("0", Picture);
            Clean();
            Play.Do("tap Background");
            Assert.Equal("1", Picture);
            // The new picture starts with a fresh mask.
            Assert.Equal(0, Erased());
            Clean();
            Play.Do("tap Background");
            Assert.Equal("0", Picture);
        }

        [Fact]
        public void GalleryAndNextFollowTheCleaningCountNotThePuzzles()
        {
            Play.Start("kids");
            PlayerPrefs.SetInt("PuzzleLevelsOpen", 7);
            Engine.LoadScene("menu_stiralka");
            Play.Wait(0.1f);
            // Seven puzzle levels open do not unlock Picture6 here.
            Assert.False(Play.Find("Picture6").GetComponent<BoxCollider>().enabled);
            Play.Do("tap Picture5", "wait 0.5");
            Clean();
            Play.Do("tap Next", "wait 0.5");
            Assert.Equal("0", Picture);
        }
    }
}
