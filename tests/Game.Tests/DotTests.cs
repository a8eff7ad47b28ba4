/*
 * Plays the dot-to-dot gallery and its pictures through scripted pointer input and checks
 * Contours, the picture's shared instance. Gallery starts a fresh kids run, optionally with an
 * action passed to the start, and goes through the main menu; Picture opens one picture and
 * returns Contours.Instance. To and Press aim the pointer at a point's world position, and Draw
 * chains them to join every point. The tests then read points, ActiveNumber, Direction, Finish and
 * LastPointNumber to see how the drawing advanced.
 */
using System;
using Assets._Scripts.All;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class DotTests
    {
        /// <summary>A fresh kids' run through the main menu into the dot-to-dot gallery.</summary>
        static void Gallery(System.Action before = null)
        {
            Play.Start("kids", before: before);
            Play.Do("tap Play", "wait 0.2", "tap Point", "wait 1", "tap Point", "wait 0.5");
        }

        /// <summary>From the gallery into a picture, its first point grown in.</summary>
        static Contours Picture(int id)
        {
            Gallery();
            Play.Do("tap Picture" + id, "wait 1");
            return Contours.Instance;
        }

        static void To(Contours c, int i, float dy = 0)
        {
            var p = c.points[i].transform.position;
            // Invariant formatting keeps a dot as the decimal separator; dy shifts the pointer
            // above the point, and a half-second wait follows each move.
            Play.Do(FormattableString.Invariant($"move {p.x} {p.y + dy}"), "wait 0.5");
        }

        static void Press(Contours c, int i)
        {
            var p = c.points[i].transform.position;
            // The pointer stays down after this; only Draw releases it.
            Play.Do(FormattableString.Invariant($"down {p.x} {p.y}"), "wait 1");
        }

        [Fact]
        public void GalleryOpensTheSavedPicturesAndLoadsTheTappedOne()
        {
            // Russian localisation is set through Gallery's before action, so the gallery's
            // inscription shows PointRus.
            Gallery(() => Localization.Local = Local.RUS);
            Assert.Equal("menu_point", Play.Scene);
            Assert.Equal("PointRus", Play.Find("Inscription").GetComponent<SpriteRenderer>().sprite.name);
            // Localization.Local is static, so it is set back to ENG for the rest of the run.
            Localization.Local = Local.ENG;
            Assert.True(Play.Find("Picture5").GetComponent<BoxCollider>().enabled);
            Assert.False(Play.Find("Picture6").GetComponent<BoxCollider>().enabled);
            Play.Do("tap Picture7", "wait 0.5");
            Assert.Equal("menu_point", Play.Scene);
            Play.Do("tap Picture2", "wait 0.1");
            Assert.True(Play.Find("Loading").activeSelf);
            Play.Do("wait 1");
            Assert.Equal("point", Play.Scene);
            Assert.Equal(2, Contours.Instance.level);
            // Picture 2 has seven points, and only the first starts at full scale.
            Assert.Equal(7, Contours.Instance.points.Length);
            Assert.Equal(Vector3.one, Contours.Instance.points[0].transform.localScale);
            Assert.Equal(Vector3.zero, Contours.Instance.points[1].transform.localScale);
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Presses the first point, moves through the others in order, on the last once more, and lets go.</summary>
        static void Draw(Contours c)
        {
            Press(c, 0);
            for (int i = 1; i < c.points.Length; i++) To(c, i);
            Assert.False(c.Finish);
            // A second move 0.05 above the last point completes the drawing, and the release
            // follows.
            To(c, c.points.Length - 1, 0.05f);
            Play.Do("up 0 0", "wait 2");
        }

        [Fact]
        public void DrawingAllPointsShowsThePictureAndNextOpensTheFollowingOpenPictureOrTheFirst()
        {
            var c = Picture(4);
            Draw(c);
            Assert.Equal(Vector3.one, c.objectMal.transform.localScale);
            Assert.Equal(1f, c.objectMal.GetComponent<SpriteRenderer>().color.a);
            Assert.True(Play.Printed("sound: m33"));
            Assert.All(c.points, p => Assert.False(p.activeSelf));
            Assert.NotNull(Play.Find("Burst(Clone)"));
            Assert.True(c.mv_button.activeSelf);
            Play.Do("tap Next", "wait 1");
            // Next after picture 4 opens 5; after 5 it wraps to 0, as Picture6 is locked in a
            // fresh run.
            Assert.Equal(5, Contours.Instance.level);
            Draw(Contours.Instance);
            Play.Do("tap Next", "wait 1");
            Assert.Equal("point", Play.Scene);
            Assert.Equal(0, Contours.Instance.level);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void OutOfOrderPointsAreIgnoredAndTheNextPointTurnsAfterThreeSeconds()
        {
            var c = Picture(0);
            Press(c, 0);
            To(c, 1);
            To(c, 2);
            Assert.True(c.points[2].transform.localScale.x > 0.9f);
            // Four idle seconds turn point 3 to 180 degrees about z.
            Play.Do("wait 4");
            Assert.Equal(180f, c.points[3].transform.eulerAngles.z, 1);
            // Going back over points 0 and 1 leaves ActiveNumber at 2.
            To(c, 0);
            To(c, 1);
            Assert.Equal(2, c.ActiveNumber);
            // The line from point 1 ends at point 2.
            Assert.Equal(c.points[2].transform.position.x, c.points[1].GetComponent<LineRenderer>().GetPosition(1).x);
            // Of Parts0's children, the first shows and the third does not yet.
            Assert.True(Play.Find("Parts0(Clone)").transform.GetChild(0).gameObject.activeSelf);
            Assert.False(Play.Find("Parts0(Clone)").transform.GetChild(2).gameObject.activeSelf);
            To(c, 3);
            Assert.Equal(3, c.ActiveNumber);
        }

        [Fact]
        public void FromPointZeroTheLastPointReversesTheNumbering()
        {
            var c = Picture(0);
            var first = c.points[0];
            var last = c.points[4];
            Press(c, 0);
            for (int i = 1; i < 5; i++) To(c, i);
            // Back at 0 after points 1 to 4, ActiveNumber is 0; moving on to 4 then reverses the
            // points array.
            To(c, 0);
            Assert.Equal(0, c.ActiveNumber);
            To(c, 4);
            Assert.True(c.Direction);
            Assert.Same(last, c.points[0]);
            Assert.Same(first, c.points[4]);
            // The old first point now carries number 4, and the last one to join is 3.
            Assert.Equal(4, first.GetComponent<Point>().Number);
            Assert.Equal(3, c.LastPointNumber);
            for (int i = 1; i < 4; i++) To(c, i);
            Assert.False(c.Finish);
            To(c, 3, 0.05f);
            Assert.True(c.Finish);
        }

        [Fact]
        public void ExitsGoThroughTheRatingUntilThePlayerHasRated()
        {
            Picture(1);
            Play.Do("tap Exit", "wait 0.2");
            Assert.Equal("RateMeScene", Play.Scene);
            Play.Do("tap Star2", "wait 0.2");
            // Two stars print no open: line and return to the gallery.
            Assert.False(Play.Printed("open: "));
            Assert.Equal("menu_point", Play.Scene);
            // Once rated, Escape from a picture returns to the gallery, while Exit and Escape from
            // the gallery go to the main menu.
            Play.Do("tap Picture1", "wait 1", "key Escape", "wait 0.2");
            Assert.Equal("menu_point", Play.Scene);
            Play.Do("tap Exit", "wait 0.2");
            Assert.Equal("mainmenu", Play.Scene);
            Play.Do("tap Point", "wait 1", "tap Point", "wait 0.5", "key Escape", "wait 0.2");
            Assert.Equal("mainmenu", Play.Scene);
        }

        [Fact]
        public void GalleryOpensTheDotCountNotThePuzzles()
        {
            Play.Start("kids");
            PlayerPrefs.SetInt("PuzzleLevelsOpen", 9);
            // Seven dot levels open unlock Picture6 but not Picture7, whatever the puzzle count.
            PlayerPrefs.SetInt("ContoursLevelsOpen", 7);
            Engine.LoadScene("menu_point");
            Play.Wait(0.1f);
            Assert.True(Play.Find("Picture6").GetComponent<BoxCollider>().enabled);
            Assert.False(Play.Find("Picture7").GetComponent<BoxCollider>().enabled);
        }
    }
}
