/*
 * Drives the kids' picture puzzle from its gallery scene into both puzzle kinds, the swap grid and
 * the hex turner. It sends text commands through Play and reads back scenes, objects, printed
 * lines and prefs. Gallery sets the static choices and loads the gallery, and Open taps a picture.
 * SwapOnce, Z and Turn then play the opened puzzle until it is solved. Each test ends by asserting
 * that Engine.Errors is empty, so an error logged anywhere in the flow fails it.
 */
using System.Linq;
using Assets.scripts.Combined;
using Assets.scripts.MainMenu;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class KidsPuzzleTests
    {
        /// <summary>The kids' program after its first start, at the gallery with the given type and a 2 x 2 grid.</summary>
        static void Gallery(string type = "combined")
        {
            Play.Start("kids");
            // These statics are set after the start and before the gallery loads, so the loaded
            // gallery sees this type and these values.
            C_ChoiseImage.type = type;
            C_LevelHard.m = C_LevelHard.n = 2;
            Engine.LoadScene("sobiralka");
            Play.Wait(0.1f);
        }

        /// <summary>
        /// The half-second wait lets the picture load before the puzzle is inspected. The first
        /// test shows loading still under way at 0.1 s and done by 0.4 s.
        /// </summary>
        static void Open(string picture) { Play.Do("tap " + picture); Play.Wait(0.5f); }

        /// <summary>Swaps the tile in the first wrong slot with the one that belongs there.</summary>
        static bool SwapOnce()
        {
            // Reads the slot-to-tile map in slot order. Slot i is home when it holds the tile
            // named part plus i, so for [part1, part0, part2, part3] the first wrong slot is 0.
            var slots = C_Cut_Puzzle.not_name_pos.Values.ToList();
            // The -1 default comes back only when every slot is home, and it ends the caller's
            // loop.
            int s = Enumerable.Range(0, slots.Count).FirstOrDefault(i => slots[i] != "part" + i, -1);
            if (s < 0) return false;
            // Tapping the tile in slot s and then part s swaps the two, which puts part s in its
            // home slot.
            Play.Do("tap " + slots[s], "tap part" + s);
            // The two-second wait lets the swap settle before the map is read again.
            Play.Wait(2);
            return true;
        }

        /// <summary>
        /// Unity reports Euler angles in 0 to 360, so an upright piece reads near 0 and one just
        /// short of upright reads near 360.
        /// </summary>
        static float Z(string piece) { return Play.Find(piece).transform.eulerAngles.z; }

        /// <summary>
        /// One tap turns a piece by 60 degrees, as the hex test shows with part0 going from 0 to
        /// 60, and the 0.6 s wait covers the turn.
        /// </summary>
        static void Turn(string piece) { Play.Do("tap " + piece); Play.Wait(0.6f); }

        [Fact]
        public void GalleryOpensATappedPictureWithTheSliderGrid()
        {
            Gallery();
            // Clicking this point on the grid slider should make the label read 3 x 5. SelectPhoto
            // later carries N 5 and M 3, replacing the values Gallery set.
            Play.Do("click 0.6 -4.2");
            Assert.Equal("3 x 5", Play.Find("GridText").GetComponent<UnityEngine.UI.Text>().text);
            Play.Do("tap Picture2");
            // Loading shows at once on tap, and after 0.1 s the Clock has turned. The load
            // therefore runs as a short animation before the scene changes, by 0.4 s.
            Assert.True(Play.Find("Loading").activeSelf);
            Play.Wait(0.1f);
            Assert.NotEqual(0f, Play.Find("Clock").transform.eulerAngles.z);
            Play.Wait(0.3f);
            Assert.Equal("combined", Play.Scene);
            Assert.Equal(5, SelectPhoto.N);
            Assert.Equal(3, SelectPhoto.M);
            Assert.Equal("2", SelectPhoto.UsingImage.name);
            // Tiles are numbered from part0, so a 3 x 5 grid of 15 tiles ends at part14.
            Assert.NotNull(Play.Find("part14"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GalleryKeepsLockedPicturesShutAndLeavesForTheMainMenu()
        {
            Gallery();
            // Picture6 should not open in a fresh start, so after the wait the scene is still the
            // gallery.
            Open("Picture6");
            Assert.Equal("sobiralka", Play.Scene);
            Play.Do("tap Hexes");
            Play.Wait(0.1f);
            Assert.False(Play.Find("GridSlider").activeSelf);
            Play.Do("tap Squares");
            Play.Wait(0.1f);
            Assert.True(Play.Find("GridSlider").activeSelf);
            Play.Do("key Escape");
            Assert.Equal("mainmenu", Play.Scene);
            // ChoiseMenu is loaded directly here to check that its Exit button also leads to
            // mainmenu.
            Engine.LoadScene("ChoiseMenu");
            Play.Do("tap Exit");
            Assert.Equal("mainmenu", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SwapPuzzleWinsWhenEveryTileIsHomeAndNextOpensTheNextPicture()
        {
            Gallery();
            Open("Picture2");
            // Repeats swaps until no slot is wrong. With the 2 x 2 grid from Gallery this takes at
            // most four rounds.
            while (SwapOnce()) { }
            Assert.True(Play.Printed("log: Winner"));
            Assert.True(Play.Printed("sound: swap2"));
            Assert.True(Play.Find("Next").activeSelf);
            // The win's bubbles launch one by one, rise, and go after their lifetime.
            var rising = Play.Find("Finish(Clone)").GetComponentsInChildren<Rigidbody>();
            Assert.InRange(rising.Length, 11, 30);
            // Right after the win at least one bubble is still at rest, while after three seconds
            // every bubble found here rises at exactly 2 units a second.
            Assert.Contains(rising, b => b.velocity == Vector3.zero);
            Play.Wait(3);
            Assert.All(rising, b => Assert.Equal(2f, b.velocity.y));
            int bubbles = Engine.Objects.Count(g => g.CompareTag("animeb"));
            // A tap on one bubble removes exactly one object tagged animeb.
            Play.Do("tap Bubble(Clone)");
            Assert.Equal(bubbles - 1, Engine.Objects.Count(g => g.CompareTag("animeb")));
            Play.Wait(3);
            Assert.Null(Play.Find("Finish(Clone)"));
            Play.Do("tap Next");
            Play.Wait(0.5f);
            Assert.Equal("combined", Play.Scene);
            // Next moves on from picture 2 to Puzzle/3, and the Next button is hidden again in the
            // new scene.
            Assert.Equal("Puzzle/3", SelectPhoto.Path);
            Assert.False(Play.Find("Next").activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SwapPuzzleSkipsADeselectedTileAndAWrongPairDoesNotWin()
        {
            Gallery();
            Open("Picture0");
            var tiles = C_Cut_Puzzle.not_name_pos.Values.ToList();
            var at = tiles.Select(t => Play.Find(t).transform.position).ToList();
            // The second tap on tile 0 deselects it, so the tap on tile 1 starts a new selection
            // and tile 0 does not move.
            Play.Do("tap " + tiles[0], "tap " + tiles[0], "tap " + tiles[1]);
            Play.Wait(2);
            Assert.Equal(at[0], Play.Find(tiles[0]).transform.position);
            // Tile 2 then pairs with tile 1, and the two trade positions while tile 0 keeps its
            // place.
            Play.Do("tap " + tiles[2]);
            Play.Wait(2);
            Assert.Equal(at[0], Play.Find(tiles[0]).transform.position);
            Assert.Equal(at[2], Play.Find(tiles[1]).transform.position);
            Assert.Equal(at[1], Play.Find(tiles[2]).transform.position);
            Assert.False(Play.Printed("Winner"));
            Assert.False(Play.Find("Next").activeSelf);
            Play.Do("key Escape");
            Assert.Equal("ChoiseMenu", Play.Scene);
            Assert.Equal(0, C_Cut_Puzzle.mv_current_level);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HexPuzzleWinsWhenEveryPieceIsUprightAndNextOpensTheNextPicture()
        {
            // Passing HexCombined as the type sends the same gallery into the hex puzzle scene.
            Gallery("HexCombined");
            Open("Picture0");
            Assert.Equal("HexCombined", Play.Scene);
            // Each of the three pieces is turned until it is within 0.1 degree of zero. Because
            // the angle wraps, a piece at 300 needs one more 60-degree tap to reach 0 and is never
            // turned back.
            for (int i = 0; i < 3; i++)
                while (Z("part" + i) > 0.1f) Turn("part" + i);
            Assert.True(Play.Printed("sound: hex1"));
            // Winning the first hex picture stores 1 under the block key, and Next loads Hex/1,
            // which has pieces up to part6 and no part7.
            Assert.Equal(1, PlayerPrefs.GetInt(SelectPhoto.LevelBlockName));
            Assert.True(Play.Find("Next").activeSelf);
            Play.Do("tap Next");
            Play.Wait(0.5f);
            Assert.Equal("Hex/1", SelectPhoto.Path2);
            Assert.NotNull(Play.Find("part6"));
            Assert.Null(Play.Find("part7"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HexTapAndSwipeTurnOppositeWaysAndTheHintSkipsSolvedPieces()
        {
            Gallery("HexCombined");
            Open("Picture0");
            // Fixed angles leave part1 as the only piece not upright, which the hint check below
            // relies on.
            Play.Find("part0").transform.eulerAngles = Vector3.zero;
            Play.Find("part1").transform.eulerAngles = new Vector3(0, 0, 180);
            Play.Find("part2").transform.eulerAngles = Vector3.zero;
            Turn("part0");
            Assert.Equal(60f, Z("part0"), 1);
            var p = Play.Find("part0").transform.position;
            // A one-unit drag still turns part0 the same way as a tap, from 60 to 120. The
            // two-unit drag after it counts as a swipe and turns it back to 60. The invariant
            // culture keeps a decimal point in the command whatever the locale.
            Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", p.x, p.y, p.x + 1));
            Play.Wait(0.6f);
            Assert.Equal(120f, Z("part0"), 1);
            Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", p.x, p.y, p.x + 2));
            Play.Wait(0.6f);
            Assert.Equal(60f, Z("part0"), 1);
            // Putting part0 upright again leaves part1 as the only unsolved piece while the hint
            // is watched.
            Play.Find("part0").transform.eulerAngles = Vector3.zero;
            var punched = new System.Collections.Generic.HashSet<string>();
            // Samples 500 steps of 0.02 s, ten seconds in all, and records every piece whose scale
            // leaves 1. Only part1 may show up.
            for (int f = 0; f < 500; f++)
            {
                Play.Wait(0.02f);
                foreach (var n in new[] { "part0", "part1", "part2" })
                    if (Play.Find(n).transform.localScale != Vector3.one) punched.Add(n);
            }
            Assert.Equal(new[] { "part1" }, punched);
            Play.Do("tap Exit");
            Assert.Equal("ChoiseMenu", Play.Scene);
            Assert.Empty(Engine.Errors);
        }
    }
}
