/*
 * Plays each puzzle mode to a win through the harness and checks the saved stars, the scene it
 * returns to and the printed log lines. Random walks the menu into a mode. Parts collects the
 * active tiles named part, and Grid and HexSlots derive the slot layout from where those tiles
 * stand. Arrange sets every tile home except one swapped pair, so that a single move wins.
 * SwapOnce reads a game's own name-by-position map to choose each move. The last tests call the
 * photo mode, the cutting helpers and Fifteen's deal directly.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.scripts.All;
using Assets.scripts.Combined;
using Assets.scripts.Exchange;
using Assets.scripts.MainMenu;
using Assets.scripts.TwoPhotosChange;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PuzzleModeTests
    {
        static void Fresh() { Sate.IsGame = Sate.IsRandom = false; Play.Start("puzzles"); }

        static void Random(string mode, string size, params string[] pictures)
        {
            Fresh();
            Play.Do("tap Random", "tap " + mode);
            // The pictures are tapped first and the size button last, matching the order the menu
            // asks for them.
            foreach (var p in pictures.Concat(new[] { size })) Play.Do("tap " + p);
            Play.Wait(0.3f);
            Assert.Equal(mode, Play.Scene);
        }

        /// <summary>After a win: back at the menu, with the star.</summary>
        static void BackWithAStar(string key)
        {
            Play.Wait(2.5f);
            Assert.Equal("Main-", Play.Scene);
            // A win stores "100" under the mode-and-picture key; null skips this check for modes
            // whose key the test doesn't read.
            if (key != null) Assert.Equal("100", PlayerPrefs.GetString(key));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Only active objects count, so hidden tiles are left out.
        /// </summary>
        static List<GameObject> Parts() { return Engine.Objects.Where(g => g.name.StartsWith("part") && g.activeInHierarchy).ToList(); }
        static Transform T(string name) { return Play.Find(name).transform; }
        static float Z(string name) { return T(name).eulerAngles.z; }

        static void Angles(float part0)
        {
            foreach (var p in Parts()) p.transform.eulerAngles = Vector3.zero;
            // All tiles are zeroed first, so only part0 is turned and one turn decides the win.
            T("part0").eulerAngles = new Vector3(0, 0, part0);
        }

        static string At(string command, params Vector3[] ps)
        {
            // Invariant culture keeps a dot as the decimal separator in the text command under any
            // locale. Y is clamped to ±4.5, so a point above the board is pulled back inside.
            return command + string.Concat(ps.Select(p => string.Format(CultureInfo.InvariantCulture, " {0} {1}", p.x, Mathf.Clamp(p.y, -4.5f, 4.5f))));
        }

        /// <summary>
        /// A 2-unit drag to the right from the tile's centre counts as a swipe; the second gives
        /// the turn time to finish.
        /// </summary>
        static void Swipe(string name) { var p = T(name).position; Play.Do(At("drag", p, p + new Vector3(2, 0, 0)), "wait 1"); }

        /// <summary>Every tile home but a and b, which are swapped.</summary>
        static void Arrange(List<Vector3> slots, int a, int b)
        {
            // For a=4 and b=5, part4 goes to slot 5, part5 goes to slot 4, and every other part k
            // goes to slot k.
            for (int k = 0; k < slots.Count; k++) T("part" + k).position = slots[k == a ? b : k == b ? a : k];
        }

        /// <summary>The square slots column by column from the bottom left.</summary>
        static List<Vector3> Grid()
        {
            var ps = Parts().Select(p => p.transform.position).ToList();
            // The distinct x values are sorted, and each column lists its distinct y values from
            // the bottom up. On a 3-by-2 board, slots 0 and 1 form the first column.
            return ps.Select(p => p.x).Distinct().OrderBy(x => x).SelectMany(x => ps.Select(p => p.y).Distinct().OrderBy(y => y).Select(y => new Vector3(x, y, 0))).ToList();
        }

        /// <summary>The hex slots row by row from the top left.</summary>
        static List<Vector3> HexSlots() { return Parts().Select(p => p.transform.position).OrderBy(p => -Mathf.Round(p.y * 100)).ThenBy(p => p.x).ToList(); }

        /// <summary>Brings the tile that belongs in the first wrong slot there.</summary>
        static bool SwapOnce(Dictionary<int, string> places)
        {
            // The slots are read in the dictionary's order. s is the first one whose tile name
            // differs from "part" plus its index, or -1 if there is none.
            var slots = places.Values.ToList();
            int s = Enumerable.Range(0, slots.Count).FirstOrDefault(i => slots[i] != "part" + i, -1);
            // Tapping the tile in slot s and then the tile that belongs there swaps them, and 2 s
            // covers the animation. Each call places one tile for good, so the loops end.
            if (s >= 0) Play.Do("tap " + slots[s], "tap part" + s, "wait 2");
            return s >= 0;
        }

        /// <summary>
        /// These are the tiles of one picture still on the left half, x &lt; 0.
        /// </summary>
        static List<GameObject> Left(string picture) { return Parts().Where(p => p.GetComponent<SpriteRenderer>().sprite.name == picture && p.transform.position.x < 0).ToList(); }

        [Fact]
        public void FifteenWinsWhenTheLastTileSlidesInAndClosesItsGaps()
        {
            Random("Fifteen", "Play1", "Basket1");
            // part5 is the gap, which is black with alpha 255 until the win turns its red to 255.
            Assert.Equal(new Color(0, 0, 0, 255), Play.Find("part5").GetComponent<SpriteRenderer>().color);
            var slots = Grid();
            Arrange(slots, 4, 5);
            float width = T("part0").GetComponent<Collider>().bounds.size.x;
            // Before the win, neighbouring slots are spaced one tile width plus 0.1 apart.
            Assert.Equal(width + 0.1f, slots[2].x - slots[0].x, 3);
            // Sliding part4 into the gap solves the board; within 0.6 s the game logs True and
            // closes the 0.1 gaps.
            Play.Do("tap part4", "wait 0.6");
            Assert.True(Play.Printed("log: True"));
            Assert.Equal(width, T("part2").position.x - T("part0").position.x, 3);
            Assert.Equal(255f, Play.Find("part5").GetComponent<SpriteRenderer>().color.r);
            BackWithAStar("randomFifteenBasket1");
        }

        [Fact]
        public void CombinedIsTheKidsSwapPuzzleWithTheLevelsGrid()
        {
            Random("Combined", "Play1", "Basket1");
            // Play1 in Combined cuts the picture into four tiles.
            Assert.Equal(4, Parts().Count);
            while (SwapOnce(C_Cut_Puzzle.not_name_pos)) { }
            Assert.True(Play.Printed("log: Winner"));
            // Combined shows Next instead of leaving, and it still saves the star.
            Assert.True(Play.Find("Next").activeSelf);
            Assert.Equal("100", PlayerPrefs.GetString("randomCombinedBasket1"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ACombinedMapLevelWonGoesOnToAnotherPictureAndExitsToTheMenu()
        {
            Fresh();
            // This is the map route: company, level and star choice, with waits for each scene to
            // load.
            Play.Do("tap Kompany", "tap Garden", "wait 0.3", "tap Level1", "wait 0.3", "tap Star1", "wait 0.5");
            Assert.Equal("Combined", Play.Scene);
            while (SwapOnce(C_Cut_Puzzle.not_name_pos)) { }
            // Winning level 1 raises GardenLevel to 2.
            Assert.Equal(2, PlayerPrefs.GetInt("GardenLevel"));
            Play.Do("tap Next", "wait 0.5");
            // Next reloads Combined, so the load line appears twice, and the new picture has four
            // tiles again.
            Assert.Equal(2, Engine.Output.Count(l => l == "load: Combined"));
            Assert.Equal(4, Parts().Count);
            Play.Do("tap Exit", "wait 0.5");
            // Exit ends on a screen that has a RandomGame component.
            Assert.NotNull(Object.FindObjectOfType<RandomGame>());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ExchangeSwapsWithoutSoundsAndGoesBackOnAWin()
        {
            Random("Exchange", "Play1", "Garden1");
            while (SwapOnce(C_Cut_Puzzle1.not_name_pos)) { }
            Assert.True(Play.Printed("log: Winner"));
            // Only the lines after Exchange loaded are checked, and none of them may be a sound.
            Assert.DoesNotContain(Engine.Output.SkipWhile(l => l != "load: Exchange"), l => l.StartsWith("sound:"));
            BackWithAStar("randomExchangeGarden1");
        }

        [Fact]
        public void TurnTurnsATappedTileOneWayASwipedOneTheOtherAndWinsUpright()
        {
            Random("Turn", "Play1", "Basket1");
            // Tapping turns part0 from 90 to 180 and swiping turns it back to 90, so the second
            // swipe reaches 0 and wins.
            Angles(90);
            Play.Do("tap part0", "wait 1");
            Assert.Equal(180f, Z("part0"), 1);
            Swipe("part0");
            Assert.Equal(90f, Z("part0"), 1);
            Swipe("part0");
            BackWithAStar("randomTurnBasket1");
        }

        [Fact]
        public void TwoPhotosChangeWinsWithOnePictureWholeOnTheRight()
        {
            Random("TwoPhotosChange", "Play1", "Basket1", "Bicycle1");
            // Two pictures at Play1 give 24 tiles in all.
            Assert.Equal(24, Parts().Count);
            // Each click on a left Basket1 tile swaps it with a right-side tile, and the board
            // wins once no Basket1 tile is left on the left.
            foreach (var tile in Left("Basket1")) Play.Do(At("click", tile.transform.position), "wait 0.5");
            Assert.Empty(Left("Basket1"));
            BackWithAStar("randomTwoPhotosChangeBasket1");
        }

        [Fact]
        public void HexCombinedShowsNextWhenEveryPieceIsUpright()
        {
            Random("HexCombined", "Play", "Car1Hex");
            // With every piece upright before a win, the idle hint has none to show and the game goes on.
            Angles(0);
            // The wait runs on a task with a 5-second limit, so a hang in the idle hint fails the
            // test instead of blocking it.
            Assert.True(System.Threading.Tasks.Task.Run(() => Play.Wait(3.5f)).Wait(5000));
            // One tap from 300 brings part0 upright, and with every piece upright Next appears.
            Angles(300);
            Play.Do("tap part0", "wait 1");
            Assert.True(Play.Find("Next").activeSelf);
            // The win stores 1 under Main-.
            Assert.Equal(1, PlayerPrefs.GetInt("Main-"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void HexTurnsTurnsBySixtyDegreesAndWinsUpright()
        {
            Random("HexTurns", "Play", "Phone1Hex");
            // A tap turns part0 from 60 to 120, and each swipe turns it back 60, so two swipes
            // bring it to 0.
            Angles(60);
            Play.Do("tap part0", "wait 1");
            Assert.Equal(120f, Z("part0"), 1);
            Swipe("part0");
            Swipe("part0");
            BackWithAStar(null);
        }

        [Fact]
        public void AMapLevelRaisesItsBlockSavesItsStarAndLoadsTheMap()
        {
            Fresh();
            Play.Do("tap Kompany", "tap Car", "wait 0.3", "tap Level1", "wait 0.3");
            Assert.Equal("HexExchange", Play.Scene);
            // Pieces 1 and 2 are swapped; tapping both swaps them back. The 4.5 s wait covers the
            // win and the map's load.
            Arrange(HexSlots(), 1, 2);
            Play.Do("tap part1", "tap part2", "wait 4.5");
            Assert.Equal("CarLevel", Play.Scene);
            // Winning level 1 raises CarLevel to 2, stores 3 under CompanuCar1, shows Level2, and
            // draws MapStar3 on Stars1.
            Assert.Equal(2, PlayerPrefs.GetInt("CarLevel"));
            Assert.Equal(3, PlayerPrefs.GetInt("CompanuCar1"));
            Assert.True(Play.Find("Level2").activeInHierarchy);
            Assert.Equal("MapStar3", Play.Find("Stars1").GetComponent<SpriteRenderer>().sprite.name);
            // Won again, a level below the highest open one raises nothing (the hex game keeps HasNext; the map clears it).
            Play.Do("tap Level1", "wait 0.3");
            // Winning level 1 again leaves CarLevel at 2.
            Arrange(HexSlots(), 1, 2);
            Play.Do("tap part1", "tap part2", "wait 4.5");
            Assert.Equal("CarLevel", Play.Scene);
            Assert.Equal(2, PlayerPrefs.GetInt("CarLevel"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>Fifteen won: the tile beside the gap (the last tile) slides in.</summary>
        static void WinFifteen()
        {
            var slots = Grid();
            // The last part, the gap, goes to the second-to-last slot next to part Count-2, and
            // the tap slides that part home to win.
            Arrange(slots, slots.Count - 2, slots.Count - 1);
            Play.Do("tap part" + (slots.Count - 2), "wait 3");
        }

        [Fact]
        public void AMapLevelWonWithFewerStarsKeepsItsBest()
        {
            Fresh();
            // PhoneLevel 2 opens Level2, and Star3 is the star choice for this play.
            PlayerPrefs.SetInt("PhoneLevel", 2);
            Play.Do("tap Kompany", "tap Phone", "wait 0.3", "tap Level2", "tap Star3", "wait 0.3");
            Assert.Equal("Fifteen", Play.Scene);
            WinFifteen();
            Assert.Equal("PhoneLevel", Play.Scene);
            // The win raises PhoneLevel to 3.
            Assert.Equal(3, PlayerPrefs.GetInt("PhoneLevel"));
            // Replaying with Star1 keeps CompanuPhone2 at 3, leaves PhoneLevel at 3, and Stars2
            // still shows MapStar3.
            Play.Do("tap Level2", "tap Star1", "wait 0.3");
            WinFifteen();
            Assert.Equal(3, PlayerPrefs.GetInt("CompanuPhone2"));
            Assert.Equal(3, PlayerPrefs.GetInt("PhoneLevel"));
            Assert.Equal("MapStar3", Play.Find("Stars2").GetComponent<SpriteRenderer>().sprite.name);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ARandomWinAddsAStarToItsSizeUpToThreeAndReopensTheGallery()
        {
            Fresh();
            // Each character counts the stars of one size. The win at Play3 raises the last one
            // from 2 to 3.
            PlayerPrefs.SetString("randomTurnBasket1", "032");
            Play.Do("tap Random", "tap Turn", "tap Basket1", "tap Play3", "wait 0.3");
            Angles(90);
            Swipe("part0");
            BackWithAStar(null);
            Assert.Equal("033", PlayerPrefs.GetString("randomTurnBasket1"));
            // After a random win the gallery reopens instead of the mode list.
            Assert.True(Play.Find("CubGalery").activeInHierarchy);
            Assert.False(Play.Find("RandomGames").activeInHierarchy);
            var plate = Play.Find("Basket1").transform.Find("Plashka");
            Assert.Equal("Star6", plate.GetChild(1).GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal("Star9", plate.GetChild(2).GetComponent<SpriteRenderer>().sprite.name);
            // A win at Play2 leaves the string unchanged, since that size's count is already 3.
            Play.Do("tap Basket1", "tap Play2", "wait 0.3");
            Angles(90);
            Swipe("part0");
            BackWithAStar(null);
            Assert.Equal("033", PlayerPrefs.GetString("randomTurnBasket1"));
        }

        [Fact]
        public void PhotoModeCutsTheCameraFrameAndMovesTheButtonToTheCorner()
        {
            // The before hook sets IsPhoto before the Turn scene starts.
            Play.Start("puzzles", "Turn", before: () => SelectPhoto.IsPhoto = true);
            // No tiles exist until a photo is taken.
            Assert.Empty(Parts());
            Play.Do("tap PhotoButton", "wait 0.1");
            Assert.True(Play.Printed("camera: on"));
            // While the camera is on, the button shows the live WebCamTexture.
            Assert.IsType<WebCamTexture>(Play.Find("PhotoButton").GetComponent<Renderer>().material.mainTexture);
            Play.Do("tap PhotoButton");
            Assert.True(Play.Printed("camera: off"));
            // A third tap turns the camera on again, and Shot pauses it and cuts a 640-pixel-wide
            // frame into tiles.
            Play.Do("tap PhotoButton", "tap Shot", "wait 1.1");
            Assert.True(Play.Printed("camera: paused"));
            Assert.Equal(640, SelectPhoto.UsingImage.width);
            Assert.NotEmpty(Parts());
            Play.Wait(2);
            // Two seconds later the button sits within 0.02 of (-7.39, 3.5) at a scale of 1.5.
            Assert.True(Vector2.Distance(new Vector2(-7.39f, 3.5f), T("PhotoButton").position) < 0.02f);
            Assert.Equal(1.5f, T("PhotoButton").localScale.x);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PhotoModeOfTwoPhotosChangeTakesTwoShotsOneASide()
        {
            // As in a fresh program.
            var tiles = typeof(PhotosChangeController).GetField("a_sr", BindingFlags.NonPublic | BindingFlags.Static);
            // The before hook runs ahead of the scene's start and resets a_sr to null.
            Play.Start("puzzles", "TwoPhotosChange", before: () => { SelectPhoto.IsPhoto = true; tiles.SetValue(null, null); });
            Play.Do("tap PhotoButton", "tap Shot", "wait 1.1");
            // The first shot fills only the left half. The camera has then been turned on twice,
            // and the button waits at the centre, at z = -2.
            Assert.True(Parts().Count > 0 && Parts().All(p => p.transform.position.x < 0));
            Assert.Equal(2, Engine.Output.Count(l => l == "camera: on"));
            Assert.Equal(new Vector3(0, 0, -2), T("PhotoButton").position);
            // The second shot turns the camera off and fills the right half with as many tiles as
            // the left.
            Play.Do("tap Shot", "wait 1.1");
            Assert.True(Play.Printed("camera: off"));
            Assert.Equal(Parts().Count / 2, Parts().Count(p => p.transform.position.x > 0));
            Play.Wait(2);
            Assert.Equal(-7.39f, T("PhotoButton").position.x, 1);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CuttingHelpersCutTwoPicturesSideBySideAndMaskHexagons()
        {
            // The engine is reset with a camera and no echo, and the C_Split offsets are zeroed so
            // positions compare exactly.
            Engine.Reset();
            Engine.Echo = false;
            Host.Build.Camera();
            C_Split.Delta = C_Split.XCorection = C_Split.YCorection = 0;
            Texture2D a = new Texture2D(1280, 720), b = new Texture2D(1280, 720);
            var tiles = new SpriteRenderer[8];
            Vector3[] home = new Vector3[8], tight = new Vector3[8];
            // Each texture is cut 2 by 2, which fills the eight tiles.
            C_Split.SliceToTwo(a, b, 2, 2, tiles, home, tight);
            // The first four tiles come from a and the rest from b. All of a's home positions lie
            // left of b's, and each home position holds some tile.
            Assert.Equal(new[] { a, a, a, a, b, b, b, b }, tiles.Select(t => t.sprite.texture));
            Assert.True(home.Take(4).Max(p => p.x) < home.Skip(4).Min(p => p.x));
            Assert.All(home, p => Assert.Contains(tiles, t => t.transform.position == p));

            var square = new Texture2D(128, 128);
            var sr = new GameObject().AddComponent<SpriteRenderer>();
            sr.sprite = Sprite.Create(square, new Rect(0, 0, 128, 128), new Vector2(0.5f, 0.5f));
            // SqrToHex clears alpha outside a hexagon: the centre and a point near the top stay,
            // while points near the left edge and the corner are cleared.
            C_Split.SqrToHex(sr);
            Assert.Equal(new[] { 1f, 1f, 0f, 0f }, new[] { square.GetPixel(64, 64).a, square.GetPixel(64, 120).a, square.GetPixel(3, 64).a, square.GetPixel(3, 3).a });

            var big = new Texture2D(512, 512);
            GameObject cut = null;
            // A 512-pixel texture split with 4 gives a single 288-by-332 piece, which is also
            // passed to the callback. The mask writes into big itself: its corner is cleared and
            // (400, 400), outside the rect, keeps alpha 1.
            var pieces = new HexSplitTexture().HexTexture2DSplit(big, 4, go => cut = go);
            Assert.Same(cut, Assert.Single(pieces));
            Assert.Equal(new Rect(0, 0, 288, 332), cut.GetComponent<SpriteRenderer>().sprite.rect);
            Assert.Equal(new[] { 1f, 1f, 0f, 0f, 1f }, new[] { big.GetPixel(144, 166).a, big.GetPixel(10, 166).a, big.GetPixel(5, 5).a, big.GetPixel(280, 325).a, big.GetPixel(400, 400).a });
        }

        [Fact]
        public void FifteenDealsOnlyBoardsThatSlidesCanSolve()
        {
            // Eight separate deals are checked, one per restart.
            for (int deal = 0; deal < 8; deal++)
            {
                Random("Fifteen", "Play1", "Basket1");
                var slots = Grid();
                // at[k] is the slot index of part k, and the last part is the gap.
                var at = Enumerable.Range(0, slots.Count).Select(k => slots.IndexOf(T("part" + k).position)).ToList();
                // A slide changes the parity of both the order and the gap's distance from its home
                // (the last slot; the slots go up the columns of two rows).
                int parity = at.SelectMany((s, i) => at.Skip(i + 1).Where(t => t < s)).Count();
                int gap = at.Last(), home = at.Count - 1;
                // Column is index / 2 and row is index % 2. For a gap at slot 2 with home 5: |1 -
                // 2| + |0 - 1| = 2.
                parity += Mathf.Abs(gap / 2 - home / 2) + Mathf.Abs(gap % 2 - home % 2);
                // The deal is solvable only when the sum is even.
                Assert.Equal(0, parity % 2);
            }
        }

        [Fact]
        public void FifteenRefusesADiagonalTileAndWinsOnlyWhenSolved()
        {
            Random("Fifteen", "Play1", "Basket1");
            var slots = Grid();
            Arrange(slots, 4, 5);
            // After Arrange the gap is in slot 4, diagonal to part3 in slot 3, so the tap is
            // refused.
            Play.Do("tap part3", "wait 0.6");
            Assert.Equal(slots[3], T("part3").position);
            // part2 in slot 2 shares a row with the gap in slot 4, so it slides there.
            Play.Do("tap part2", "wait 0.6");
            Assert.Equal(slots[4], T("part2").position);
            // part3 is now beside the empty slot, whose x the slide moved a bit (x - 0.1 + 0.1).
            Play.Do("tap part3", "wait 0.6");
            Assert.Equal(slots[2], T("part3").position);
            // These moves leave part4 and the gap swapped, so 2.5 s passes with no win. Sliding
            // part4 home then solves the board.
            Play.Do("tap part3", "wait 0.6", "tap part2", "wait 2.5");
            Assert.False(Play.Printed("log: True"));
            Play.Do("tap part4", "wait 0.6");
            Assert.True(Play.Printed("log: True"));
        }

        [Fact]
        public void HexExchangeDeselectsAPieceTappedTwiceAndWinsWithEveryPieceHome()
        {
            Random("HexExchange", "Play", "Car1Hex");
            var slots = HexSlots();
            Arrange(slots, 0, 6);
            // The second tap on part2 deselects it and hides its child, so part3 alone is selected
            // and lifted by (-0.1, 0.1, -2).
            Play.Do("tap part2", "tap part2", "tap part3", "wait 2");
            Assert.Equal(slots[2], T("part2").position);
            Assert.False(T("part2").GetChild(0).gameObject.activeSelf);
            Assert.Equal(slots[3] + new Vector3(-0.1f, 0.1f, -2), T("part3").position);
            // Tapping part3 again deselects it, and swapping part0 with part6 wins.
            Play.Do("tap part3", "tap part0", "tap part6", "wait 2");
            Assert.True(Play.Printed("log: Win"));
            BackWithAStar(null);
        }

        [Fact]
        public void TwoPhotosChangeSwapsATileWithItsCounterpartAndHalfDoneDoesNotWin()
        {
            Random("TwoPhotosChange", "Play1", "Basket1", "Bicycle1");
            var left = Left("Basket1");
            Assert.True(left.Count > 1);
            var before = Parts().ToDictionary(p => p, p => p.transform.position);
            Play.Do(At("click", before[left[0]]), "wait 0.5");
            // The click moves exactly one other tile: a Bicycle1 tile that trades places with the
            // clicked one.
            var counterpart = Parts().Single(p => p != left[0] && p.transform.position != before[p]);
            Assert.Equal("Bicycle1", counterpart.GetComponent<SpriteRenderer>().sprite.name);
            Assert.Equal(before[left[0]], counterpart.transform.position);
            Assert.Equal(before[counterpart], left[0].transform.position);
            // One swap leaves Basket1 tiles on the left, so after the win delay the scene is still
            // TwoPhotosChange.
            Play.Wait(2.5f);
            Assert.Equal("TwoPhotosChange", Play.Scene);
            Assert.Empty(Engine.Errors);
        }
    }
}
